/*
 * Buys armor, helm and boots skills at their booths, then calls the gear's methods or damages the
 * player and checks the numbers each skill gives for Neutre and Fire.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class GearTests : GameTest
{
    static playerEntity Hero { get { return Player.GetComponent<playerEntity>(); } }

    [Fact]
    public void ArmorReducesItsTypeAndStoresDamageUntilAZoneReleasesIt()
    {
        RepairBooth(1);
        Do(Buy("Armor", 0), Buy("Armor", 2), Buy("Armor", 3));
        // A Fire hit takes the full 100, so these armor skills do not cut Fire damage.
        Hero.SetDommage(100, null, "Fire");
        Assert.Equal(100, Hero.Currentlife);
        Hero.ResetLife();
        Hero.SetDommage(100, null, "Neutre"); // 100 - 20% - 25%; 55 stored, under half of 200
        Assert.Equal(145, Hero.Currentlife);
        Assert.Null(GameObject.Find("SpellArmor(Clone)"));
        Hero.SetDommage(100, null, "Neutre"); // 110 stored, over half of 145
        // The second hit also loses 55, from 145 to 90, and the 110 stored opens the armor zone,
        // which is gone 1.1 s later.
        Assert.Equal(90, Hero.Currentlife);
        GameObject zone = GameObject.Find("SpellArmor(Clone)");
        Assert.Equal(110, zone.GetComponent<playerArmor>().stockBackDommage);
        Do("wait 1.1");
        Assert.False(zone);
        NoErrors();
    }

    [Fact]
    public void HelmBoostsSpellsGainsCritsAndCooldowns()
    {
        RepairBooth(2);
        Do(Buy("Helm", 0), Buy("Helm", 1), Buy("Helm", 2), Buy("Helm", 3));
        var helm = Player.GetComponent<playerHelm>();
        Assert.Equal(25, helm.UpPowerBonus(100, "Neutre"));
        Assert.Equal(15, helm.UpPowerBonus(100, "Fire"));
        int life = Bag("EssenceLife");
        helm.UpRessourceGet("EssenceLife", 3, "Neutre");
        helm.UpRessourceGet("EssenceLife", 3, "Fire");
        // 3 Neutre essence gains 6 more and 3 Fire gains 3 more, 9 in all.
        Assert.Equal(life + 6 + 3, Bag("EssenceLife"));
        helm.helm[0].ListSpell[2].Level = 20; // a 100% crit chance
        // With a sure crit, 10 Fire damage doubles to 20 while Neutre stays 10.
        Assert.Equal(20, helm.UpCritiqueDommage(10, "Fire"));
        Assert.Equal(10, helm.UpCritiqueDommage(10, "Neutre"));
        // A cooldown of 4 becomes 3.3 for Neutre and 3.8 for Fire; a value of 2 with 2 as the
        // second argument stays 2.
        Assert.Equal(3.3f, helm.UpVitesseSpell(4, 1, "Neutre"), 4);
        Assert.Equal(3.8f, helm.UpVitesseSpell(4, 1, "Fire"), 4);
        Assert.Equal(2, helm.UpVitesseSpell(2, 2, "Neutre"));
    }

    [Fact]
    public void BootsAuraHurtsBoostsAndATypedKillSpeedsUp()
    {
        RepairBooth(3);
        Do(Buy("Boots", 0), Buy("Boots", 1), Buy("Boots", 2));
        var boots = Player.transform.GetChild(2).GetComponent<playerBoots>();
        boots.boots[0].ListSpell[1].Level = 20; // the aura boost always fires
        WalkTo(0, 0);
        boots.set_boost_vitesse("Fire");
        Do("wait 0.1");
        // The Fire kill adds no speed; the Neutre one adds 3, to 23, lasts through the switch to
        // Alpha2 and is gone 3.1 s later.
        Assert.Equal(20, Player.GetComponent<NavMeshAgent>().speed);
        boots.set_boost_vitesse("Neutre");
        Do("wait 0.1", "key Alpha2"); // the boost outlives a switch to a role without it
        Assert.Equal(23, Player.GetComponent<NavMeshAgent>().speed, 3);
        Do("wait 3.1", "key Alpha1");
        Assert.Equal(20, Player.GetComponent<NavMeshAgent>().speed, 3);
        EnterLevel();
        Do("wait 10");
        Player.transform.GetChild(0).GetComponent<playerAttack>().enabled = false;
        GameObject e = Tagged("Ennemy").First(o => o.name.Contains("Melee"));
        WalkTo(e.transform.position.x, e.transform.position.z - 2);
        float life = e.GetComponent<ennemyEntity>().Life;
        Do("wait 1");
        float lost = life - e.GetComponent<ennemyEntity>().Life;
        // With the player's attack off, the life the enemy lost in 1 s is a positive multiple of
        // 8.
        Assert.True(lost >= 8 && lost % 8 == 0);
        NoErrors();
    }
}
