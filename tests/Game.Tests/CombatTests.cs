/*
 * Plays the timed level's fights: melee aggro, chase, hits and the walk home, a ranged enemy
 * casting only while it holds the player, a kill and its pay, fear slowing the player, and death
 * sending the player home. ApproachMelee enters the level, waits 10 s for spawns and stops a
 * chosen gap short of the nearest melee enemy.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class CombatTests : GameTest
{
    static playerEntity Hero { get { return Player.GetComponent<playerEntity>(); } }

    /// <summary>In the level, walks up to gap units short of the nearest melee enemy.</summary>
    static GameObject ApproachMelee(float gap)
    {
        EnterLevel();
        Do("wait 10");
        GameObject e = Tagged("Ennemy").First(o => o.name.Contains("Melee"));
        Vector3 p = Player.transform.position, d = e.transform.position - p;
        // Scales the player-to-enemy vector to leave gap units: from (0, 0, 0) to an enemy at (0,
        // 0, 10) with gap 6, the factor is (10 - 6) / 10 = 0.4 and the target is (0, 0, 4).
        Vector3 to = p + d * ((d.magnitude - gap) / d.magnitude);
        WalkTo(to.x, to.z, 1.5f);
        return e;
    }

    [Fact]
    public void EnemiesAggroChaseHitAndGoHome()
    {
        GameObject e = ApproachMelee(6);
        Vector3 home = e.transform.GetChild(0).GetComponent<ennemyAttack>().ennemyAgent.transform.position;
        Assert.NotNull(e.transform.GetChild(0).GetComponent<ennemyAttack>().SavePlayer);
        // Fear is 5 for each enemy holding the player.
        Assert.Equal(5 * Aggroed(), Hero.Fear);
        Do("wait 2");
        Assert.True(Vector3.Distance(e.transform.position, Player.transform.position) < 3);
        Assert.True(Hero.Currentlife < 200);
        Animator animator = e.GetComponent<Animator>();
        Assert.Contains(animator.GetInteger("Etat"), new[] { 1, 2 }); // chasing or hitting
        Assert.NotNull(EngineHost.LastTrigger(animator));
        // Every hit takes 10, so the life lost is a multiple of 10.
        Assert.Equal(0, (200 - Hero.Currentlife) % 10);
        WalkTo(0, -20, 1.5f);
        Assert.Equal(0, Aggroed());
        Assert.Equal(0, Hero.Fear);
        Vector3 left = e.transform.position;
        Do("wait 5");
        Assert.True(e.transform.position.z > left.z);
        NoErrors();
    }

    [Fact]
    public void ARangedEnemyCastsOnlyWhileItHoldsThePlayer()
    {
        EnterLevel();
        GameObject.Find("EnnemySpawnGlobal/Zone1").GetComponent<ennemySpawn>().distPercentage = new[] { 0f, 100f, 0f, 0f };
        Do("wait 10");
        GameObject e = Tagged("Ennemy").First(o => o.name == "EnnemyDistant(Clone)");
        e.GetComponent<ennemyEntity>().Level = 100; // casts at each try
        typeof(ennemyAttack).GetField("dist", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(e.transform.GetChild(0).GetComponent<ennemyAttack>(), 19f); // casts from past its sight
        // With the player's attack off, the ranged enemy survives the whole test.
        Player.transform.GetChild(0).GetComponent<playerAttack>().enabled = false;
        int Casts(float seconds)
        {
            var seen = new System.Collections.Generic.HashSet<GameObject>();
            for (int i = 0; i < seconds / World.Frame; i++)
            {
                EngineHost.Step(World.Frame);
                seen.UnionWith(EngineHost.SceneObjects.Where(o => o.name == "Spell3(Clone)"));
            }
            return seen.Count;
        }
        // At 9 units the enemy holds the player and casts; 40 units away breaks the hold, and
        // after 2 s for the casts in flight no new Spell3 clone appears.
        WalkTo(e.transform.position.x, e.transform.position.z - 9, 1);
        Assert.True(Casts(4) > 0);
        WalkTo(e.transform.position.x, e.transform.position.z - 40, 3);
        Assert.Equal(0, Aggroed());
        Casts(2); // the last casts land
        Assert.Equal(0, Casts(6));
        NoErrors();
    }

    [Fact]
    public void AutoAttackKillsAndTheKillPays()
    {
        GameObject e = ApproachMelee(1);
        var entity = e.GetComponent<ennemyEntity>();
        Slider bar = EngineHost.SceneObjects.Select(o => o.GetComponent<Slider>())
            .First(s => s != null && s.transform.parent.name == "UiEnnemy" && s.value == entity.Life);
        Do("wait 2");
        Assert.True(entity.Life < 45);
        Assert.Equal(entity.Life, bar.value);
        string drop = entity.drop;
        int before = Bag(drop);
        // At most 400 frames of auto attack, stopping at the kill; the drop pays at least the
        // enemy's Level.
        for (int i = 0; i < 400 && entity.Life > 0; i++) EngineHost.Step(World.Frame);
        Assert.True(Bag(drop) >= before + entity.Level);
        Assert.Contains("Row(Clone)/Text: " + drop + ": " + Bag(drop), Do("show"));
        Do("wait 1.5");
        Assert.False(e);
        Assert.Equal(5 * Aggroed(), Hero.Fear);
        NoErrors();
    }

    [Fact]
    public void FearSlowsThePlayerUntilTheZoneChanges()
    {
        ApproachMelee(6);
        Assert.True(Hero.Fear >= 5);
        NavMeshAgent agent = Player.GetComponent<NavMeshAgent>();
        Do("wait 0.1");
        // Speed is 20 less 0.07 per point of fear: 5 fear gives 19.65, and a resist equal to the
        // fear gives back 20.
        Assert.Equal(20 - 0.07f * Hero.Fear, agent.speed, 3);
        Hero.FearResist = Hero.Fear;
        Do("wait 0.1");
        Assert.Equal(20, agent.speed, 3);
        Hero.LaunchChangeZone();
        Do("wait 0.3");
        Assert.Equal(0, Hero.Fear);
    }

    [Fact]
    public void AtZeroLifeThePlayerGoesHomeAtFullLife()
    {
        EnterLevel();
        // A 500 hit takes the 200 life to 0; 0.3 s later the player is in the Village with 200.
        Hero.SetDommage(500, null, "Neutre");
        Assert.Contains("text UiPlayer/Life/Current: 0", Do("show"));
        Do("wait 0.3");
        Assert.Equal("Village", EngineHost.SceneName);
        Assert.Contains("text UiPlayer/Life/Current: 200", Do("show"));
    }
}
