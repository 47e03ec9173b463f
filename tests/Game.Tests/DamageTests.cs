/*
 * Checks gear effects on damage: the boots' dodge, the armor's reflected boss hits, and the boots'
 * aura hurting the boss while its essence is paid once.
 */
using UnityEngine;
using Xunit;

public class DamageTests : GameTest
{
    static int Life { get { return Player.GetComponent<playerEntity>().Currentlife; } }

    [Fact]
    public void BootsDodgeAHitOfAnotherType()
    {
        RepairBooth(3);
        Do(Buy("Boots", 3));
        SpellInfo dodge = Player.transform.GetChild(2).GetComponent<playerBoots>().boots[0].ListSpell[3];
        Assert.Equal("Neutre", dodge.Type);
        dodge.Level = 18; // 10 + 18 x 5: every roll dodges
        // The Fire hit is dodged and life stays 200, while the Neutre hit, the dodge skill's own
        // type, takes 10.
        Player.GetComponent<playerEntity>().SetDommage(10, null, "Fire");
        Assert.Equal(200, Life);
        Player.GetComponent<playerEntity>().SetDommage(10, null, "Neutre");
        Assert.Equal(190, Life);
    }

    [Fact]
    public void ReflectArmorSendsBossHitsBackAndThePlayerStillTakesThem()
    {
        RepairBooth(1);
        Do(Buy("Armor", 1));
        GameObject boss = FaceTheBoss();
        Do("wait 3");
        Assert.True(Life < 200);
        Assert.True(boss.GetComponent<bossEntity>().Life < 90);
        NoErrors();
    }

    [Fact]
    public void BootsAuraKeepsHurtingTheBossWhichPaysOnce()
    {
        RepairBooth(3);
        Do(Buy("Boots", 0));
        var boss = FaceTheBoss().GetComponent<bossEntity>();
        Do("wait 4");
        NoErrors();
        // With the fight and the aura, the boss lost more than 20 of its 90 life in 4 s.
        Assert.True(boss.Life < 90 - 20);
        WalkTo(0, 24, 1); // the boss, back at its post, stands in the aura
        int essence = Bag(Drop(boss));
        boss.setDommage(100);
        Do("wait 2.9");
        Assert.Equal(essence + 1, Bag(Drop(boss))); // the aura leaves the dying boss alone
    }
}
