/*
 * Fights the dungeon boss through its phases: chasing with melee and spells, a summoned add and a
 * retreat at 50 life, 15-damage hits at 29, then death, the essence and the trip back to the
 * Village. Hits steps single frames and fills the static casts set, which is kept across calls; it
 * restores the player's life each frame, so nothing kills them while hits are counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    static readonly HashSet<string> casts = new HashSet<string>();

    /// <summary>Runs frames and returns each loss of player life seen in a frame; the spells seen
    /// go to casts.</summary>
    static List<int> Hits(float seconds)
    {
        var hits = new List<int>();
        var hero = Player.GetComponent<playerEntity>();
        // Life is restored at the end of each frame, so each entry is one frame's loss from full
        // life.
        for (int i = 0; i < seconds / World.Frame; i++)
        {
            int before = hero.Currentlife;
            EngineHost.Step(World.Frame);
            if (hero.Currentlife < before) hits.Add(before - hero.Currentlife);
            casts.UnionWith(EngineHost.SceneObjects.Where(o => o.name.EndsWith("(Clone)") && o.name.StartsWith("Spell")).Select(o => o.name));
            hero.ResetLife();
        }
        return hits;
    }

    [Fact]
    public void TheBossFightsSummonsRetreatsTurnsBerserkAndDies()
    {
        GameObject boss = FaceTheBoss();
        var entity = boss.GetComponent<bossEntity>();
        Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("GestionnaireDonjon").transform.position);
        Assert.Contains("slider UiEnnemy/EnnemyHealSlider(Clone): " + entity.Life + "/90", Do("show"));
        List<int> hits = Hits(3);
        Assert.True(entity.Life > 60);
        Assert.Equal(19 + 3.5f, boss.transform.position.z, 2); // chasing
        Assert.Contains(10, hits);
        Assert.Subset(new HashSet<int> { 10, 12, 21 }, new HashSet<int>(hits)); // melee 10; spells 3, 4, 5
        Assert.Subset(new HashSet<string> { "Spell3(Clone)", "Spell4(Clone)", "Spell5(Clone)" }, casts);
        Assert.NotEmpty(casts);

        // Damage of Life - 50 leaves 50 life, the point where the add appears at 45/45 and the
        // boss heads back toward z 26.5.
        entity.setDommage((int)entity.Life - 50);
        Do("wait 0.1");
        Assert.Contains("slider UiEnnemy/EnnemyHealSlider(Clone): 45/45", Do("show")); // the add at full life
        Do("wait 1.1");
        Assert.Contains(EngineHost.SceneObjects, o => o.name == "EnnemyMelee(Clone)");
        Assert.Equal(30 - 3.5f, boss.transform.position.z, 2); // back toward its start
        Do("wait 2");
        Assert.Equal(2, Do("show").Split('\n').Count(l => l.StartsWith("slider UiEnnemy/"))); // the replaced add's bar is gone

        entity.setDommage((int)entity.Life - 29);
        Assert.Contains(15, Hits(3));
        Assert.True(entity.Life > 0);

        GameObject add = EngineHost.SceneObjects.Single(o => o.name == "EnnemyMelee(Clone)");
        Do(FormattableString.Invariant($"click {add.transform.position.x} {add.transform.position.z}"));
        bool held = false;
        // For up to 150 frames after the click on the add, held records whether it ever targeted
        // the player before it died.
        for (int i = 0; i < 150 && add; i++)
        {
            held |= add.transform.GetChild(0).GetComponent<ennemyAttack>().SavePlayer != null;
            EngineHost.Step(World.Frame);
        }
        Assert.True(held && !add);
        Assert.Equal(5 * Aggroed(), Player.GetComponent<playerEntity>().Fear); // a replaced add takes its fear back

        // A 100-damage hit kills the boss; its essence arrives by 0.1 s, the scene is still Donjon
        // at 2.9 s and is Village by 3.2 s.
        string drop = Drop(entity);
        int essence = Bag(drop);
        entity.setDommage(100);
        Do("wait 0.1");
        Assert.Equal(essence + 1, Bag(drop));
        Do("wait 2.8");
        Assert.Equal("Donjon", EngineHost.SceneName);
        Do("wait 0.3");
        Assert.Equal("Village", EngineHost.SceneName);
        NoErrors();
    }
}
