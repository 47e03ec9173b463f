/*
 * Buys skills at the weapon booth, walks into the level near a melee enemy and checks what casts
 * do: the projectile delay and the cooldown shown on the slot, the dash speed, a returning
 * boomerang, a slowing zone, split and seeking shots, and a decoy. Live matches scene objects by
 * exact name, so spawned copies are found by their "(Clone)" names.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class SpellTests : GameTest
{
    /// <summary>
    /// Invariant culture keeps '.' decimals in command coordinates under any locale.
    /// </summary>
    static string At(Vector3 p) { return FormattableString.Invariant($"{p.x} {p.z}"); }

    static GameObject[] Live(string name) { return EngineHost.SceneObjects.Where(o => o.name == name).ToArray(); }

    /// <summary>Buys skills at the weapon booth (class tab, then buy buttons), then goes to the
    /// level and stands gap units from the nearest melee enemy, aiming at it.</summary>
    static GameObject ReadyToCast(string classTab, float gap, params string[] buys)
    {
        RepairBooth(0);
        Do("button HudWeapon/Classes/" + classTab);
        Do(buys);
        WalkTo(0, 0);
        EnterLevel();
        Do("wait 10");
        GameObject e = Tagged("Ennemy").First(o => o.name.Contains("Melee"));
        Vector3 p = Player.transform.position, d = e.transform.position - p;
        // Walks along the line toward the enemy and stops gap units short: with the enemy 20 away
        // and gap 12, the target is 8/20 of the way there.
        WalkTo(p.x + d.x * (d.magnitude - gap) / d.magnitude, p.z + d.z * (d.magnitude - gap) / d.magnitude);
        // The mouse is placed on the enemy so that casts aim at it.
        Do("mouse " + At(e.transform.position));
        return e;
    }

    [Fact]
    public void ACastHitsTurnsTheSlotRedAndCoolsDown()
    {
        GameObject e = ReadyToCast("Warrior", 12, Buy("Weapon", 3));
        float life = e.GetComponent<ennemyEntity>().Life;
        Image slot = GameObject.Find("UiPlayer/SpellBar/Book0/Slot3").GetComponent<Image>();
        Do("key R", "wait 0.4");
        Assert.Empty(Live("Spell3(Clone)"));
        Do("wait 0.2");
        // The projectile appears between 0.4 and 0.6 s after R is pressed, and the slot turns red.
        Assert.Single(Live("Spell3(Clone)"));
        Assert.Equal(Color.red, slot.color);
        Do("key R", "wait 0.6");
        // Pressing R during the cooldown spawns nothing new.
        Assert.Single(Live("Spell3(Clone)"));
        Do("wait 1");
        // The hit takes 8 + 2 * 1 = 10 life.
        Assert.Equal(life - (8 + 2 * 1), e.GetComponent<ennemyEntity>().Life);
        Do("wait 1");
        // About 2.6 s after the first cast the slot is white again and R casts once more.
        Assert.Equal(Color.white, slot.color);
        Do("key R", "wait 0.6");
        Assert.Single(Live("Spell3(Clone)"));
        NoErrors();
    }

    [Fact]
    public void DashDoublesSpeedAndTheBoomerangComesBack()
    {
        RepairBooth(0);
        Do(Buy("Weapon", 1), Buy("Weapon", 2));
        WalkTo(0, 0);
        NavMeshAgent agent = Player.GetComponent<NavMeshAgent>();
        Do("mouse 0 10", "key Z", "wait 0.6");
        // Z doubles the agent speed from 20 to 40 for about a second.
        Assert.Equal(40, agent.speed);
        Do("wait 1");
        Assert.Equal(20, agent.speed);
        Do("key E", "wait 0.6");
        Transform axe = Live("Spell2(Clone)").Single().transform;
        Do("wait 1.4");
        Assert.True(axe.position.z > 15);
        Do("wait 1.5");
        // The axe passes z 15 and then comes back to within 1 unit of the origin, where the player
        // stands.
        Assert.True(axe.position.magnitude < 1);
        NoErrors();
    }

    [Fact]
    public void SlowHalvesTheSpeedOfEnemiesInside()
    {
        // Replace points the same buy command at the Mage tab.
        GameObject e = ReadyToCast("Mage", 0.5f, Buy("Weapon", 1).Replace("Warrior", "Mage"));
        Do("key Alpha3", "key Z", "wait 0.6");
        Assert.Single(Live("Spell11(Clone)"));
        // Inside the zone the enemy moves at 3, half of its 6, and gets the 6 back once the zone
        // ends after 3 s.
        Assert.Equal(3, e.GetComponent<NavMeshAgent>().speed);
        Do("wait 3");
        Assert.Empty(Live("Spell11(Clone)"));
        Assert.Equal(6, e.GetComponent<NavMeshAgent>().speed);
        NoErrors();
    }

    [Fact]
    public void SplitShotsMakeCopiesOnHit()
    {
        GameObject e = ReadyToCast("Hunter", 10, Buy("Weapon", 3).Replace("Warrior", "Hunter"));
        Do("key Alpha2", "key R", "wait 1");
        // A split shot that hits yields five copies.
        Assert.Equal(5, Live("Spell8Split(Clone)").Length);
        NoErrors();
    }

    [Fact]
    public void TargetedShotsSeekTheEnemiesAround()
    {
        GameObject e = ReadyToCast("Hunter", 8, Buy("Weapon", 1).Replace("Warrior", "Hunter"));
        float life = e.GetComponent<ennemyEntity>().Life;
        Do("key Alpha2", "key Z", "wait 0.7");
        Assert.NotEmpty(Live("Spell6Shot(Clone)"));
        Do("wait 1");
        Assert.True(e.GetComponent<ennemyEntity>().Life < life);
        NoErrors();
    }

    [Fact]
    public void TheDecoyDrawsEnemies()
    {
        GameObject e = ReadyToCast("Mage", 12, Buy("Weapon", 3).Replace("Warrior", "Mage"));
        Do("key Alpha3", "key R", "wait 1.2");
        GameObject decoy = Live("Spell13(Clone)").Single();
        Assert.Equal("Playerbis", decoy.tag);
        // The decoy becomes the enemy attack's Leurre, so the player's life stays at 200.
        Assert.Same(decoy, e.transform.GetChild(0).GetComponent<ennemyAttack>().Leurre);
        Do("wait 0.5");
        Assert.Equal(200, Player.GetComponent<playerEntity>().Currentlife); // the enemy reached the decoy, not the player
        NoErrors();
    }
}
