/*
 * Plays the level scene end to end: harvesting a resource node and its regrowth, a menu reset
 * during a harvest, enemy and resource spawners that depend on where the player is, the countdown
 * that sends the player back to the village, and spawn picks forced through the percentage arrays.
 * Each scenario enters the level first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void ClickingANodeWalksThereAndHarvestsIt()
    {
        EnterLevel();
        Do("wait 1");
        GameObject node = Tagged("Ressource").First(o => o.GetComponent<ressourceEntity>().ressource == "Wood");
        int before = Bag("Wood");
        Vector3 at = node.transform.position;
        // Coordinates pass through the invariant-culture helper so the command carries '.'
        // decimals under any locale.
        Do(FormattableString($"click {at.x} {at.z}"), "wait 1.5");
        // 1.5 s after the click the harvest has added 20 Wood, while input is off and the node's
        // collider is disabled so the node can't be clicked again.
        Assert.Equal(before + 20, Bag("Wood"));
        Assert.False(Player.GetComponent<playerControl>().ActifInput);
        Assert.False(node.GetComponent<CapsuleCollider>().enabled);
        // At 3.1 s in all, the popup shows the new total, the node's first child is hidden and
        // input is back.
        Do("wait 1.6");
        Assert.Contains("text UiPlayer/Row(Clone)/Text: Wood: " + (before + 20), Do("show"));
        Assert.False(node.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Player.GetComponent<playerControl>().ActifInput);
        // Ten seconds later the node is restored: its child shows again and its collider is on.
        Do("wait 10");
        Assert.True(node.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(node.GetComponent<CapsuleCollider>().enabled);
        NoErrors();
    }

    [Fact]
    public void AResetDuringAHarvestFreesThePlayerAndKeepsTheRolesGear()
    {
        EnterLevel();
        Do("key Alpha3", "wait 1");
        Vector3 at = Tagged("Ressource").First(o => o.GetComponent<ressourceEntity>().ressource == "Wood").transform.position;
        Do(FormattableString($"click {at.x} {at.z}"), "wait 1.5");
        Assert.False(Player.GetComponent<playerControl>().ActifInput); // harvesting
        // Reset during the harvest goes back to the Village with the gear still on role 2, picked
        // by Alpha3, and reaching (10, 0, 10) shows that movement works again.
        Do("key Escape", "button Menu/uiMenu/Reset", "wait 0.3");
        Assert.Equal("Village", EngineHost.SceneName);
        Assert.Equal(new[] { 2, 2, 2 }, new[] { Player.GetComponent<playerArmor>().ClassChoose, Player.GetComponent<playerHelm>().ClassChoose,
            Player.transform.GetChild(2).GetComponent<playerBoots>().ClassChoose });
        WalkTo(10, 10);
        Assert.Equal(new Vector3(10, 0, 10), Player.transform.position);
        NoErrors();
    }

    static string FormattableString(System.FormattableString s) { return System.FormattableString.Invariant(s); }

    [Fact]
    public void SpawnersFillTheirZonesWhileThePlayerIsNear()
    {
        EnterLevel();
        Do("wait 12");
        var zone = GameObject.Find("EnnemySpawnGlobal/Zone1").GetComponent<ennemySpawn>();
        // Enemies beyond z 10 belong to Zone1, and after 12 s their count equals its nombreMax.
        var near = Tagged("Ennemy").Where(e => e.transform.position.z > 10).ToArray();
        Assert.Equal(zone.nombreMax, near.Length);
        var colours = new System.Collections.Generic.Dictionary<string, Color>
            { { "Neutre", Color.white }, { "Fire", Color.red }, { "Thunder", Color.yellow }, { "Ice", Color.blue } };
        foreach (GameObject e in near)
        {
            Assert.Equal(1, e.GetComponent<ennemyEntity>().Level);
            // Each spawned enemy is level 1, and its sprite is tinted for its element as in the
            // colour map.
            Assert.Equal(colours[e.GetComponent<ennemyEntity>().Type], e.GetComponent<SpriteRenderer>().color);
        }
        var wood = GameObject.Find("RessourceSpawnGlobal/WoodZone/Spawner").GetComponent<ressourceSpawn>();
        Assert.Equal(wood.nombreMax, Tagged("Ressource").Count(o => o.name == "Wood(Clone)"));
        // No enemy exists beyond z 55, so the far zones stay empty while the player is not near
        // them.
        Assert.DoesNotContain(Tagged("Ennemy"), e => e.transform.position.z > 55);
        foreach (GameObject e in near) e.GetComponent<ennemyEntity>().setDommage(1000);
        Do("wait 2");
        Assert.DoesNotContain(Tagged("Ennemy"), e => near.Contains(e));
        Do("wait 12");
        // Once 1000 damage has removed the zone's enemies and 12 s have passed, the zone is back
        // to nombreMax.
        Assert.Equal(zone.nombreMax, Tagged("Ennemy").Count(e => e.transform.position.z > 10)); // the zone fills again
        NoErrors();
    }

    [Fact]
    public void TheLevelCountsDownThenSendsThePlayerHome()
    {
        // Taking 50 damage before entering shows that the level restores life: it reads 200 one
        // second in.
        Player.GetComponent<playerEntity>().SetDommage(50, null, "Neutre");
        EnterLevel();
        Assert.Equal(new Vector3(0, 0, 0), Player.transform.position);
        Do("wait 1");
        Assert.Equal(200, Player.GetComponent<playerEntity>().Currentlife); // a zone change restores life
        Assert.Contains("text Panel-time/Text: Temps avant la fin: 90", Do("show"));
        // The timer starts at 90 and reads 40 after 50 s. After 40 s more (91 in all) the player
        // is back in the Village with full life.
        Do("wait 50");
        Assert.Contains("Temps avant la fin: 40", Do("show"));
        Do("wait 40");
        Assert.Equal("Village", EngineHost.SceneName);
        Assert.Equal(200, Player.GetComponent<playerEntity>().Currentlife);
    }

    [Fact]
    public void SpawnKindAndElementFollowTheCumulativePercentages()
    {
        EnterLevel();
        var zone = GameObject.Find("EnnemySpawnGlobal/Zone3").GetComponent<ennemySpawn>();
        Assert.Equal(new[] { 50f, 30f, 15f, 5f }, zone.distPercentage);
        // With 100 in the third kind entry and in the fourth element entry, only one outcome is
        // possible for each.
        zone.distPercentage = new[] { 0f, 0f, 100f, 0f };
        zone.typePercentage = new[] { 0f, 0f, 0f, 100f };
        // Walking to z 45 brings Zone3 into range, and enemies past z 59 are its spawns.
        WalkTo(0, 45, 3);
        Do("wait 3");
        var spawned = System.Array.FindAll(Tagged("Ennemy"), e => e.transform.position.z > 59);
        Assert.NotEmpty(spawned);
        foreach (GameObject e in spawned)
        {
            Assert.Equal("MiniBossMelee(Clone)", e.name);
            Assert.Equal(("Ice", 3), (e.GetComponent<ennemyEntity>().Type, e.GetComponent<ennemyEntity>().Level));
            Assert.Equal(Color.blue, e.GetComponent<SpriteRenderer>().color);
            // At level 3 the life is 120 + 120 * 0.2 * 3 = 192.
            Assert.Equal(120 + 120 * 0.2f * 3, e.GetComponent<ennemyEntity>().Life);
        }
    }
}
