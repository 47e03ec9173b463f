using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as example/ does, with its own PlayerPrefs file, and plays
/// it with the player's commands.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        UnityEngine.Random.InitState(7);
        World.Start(prefs);
    }

    public void Dispose() { File.Delete(prefs); }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected static string Do(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string c in commands) Commands.Execute(c, output);
        return output.ToString();
    }

    /// <summary>Clicks the ground at (x, z) and waits for the walk.</summary>
    protected static void WalkTo(float x, float z, float seconds = 2)
    {
        Do(FormattableString.Invariant($"click {x} {z}"), FormattableString.Invariant($"wait {seconds}"));
    }

    /// <summary>Walks into a gear booth, repairs it and stays inside.</summary>
    protected static void RepairBooth(int gear)
    {
        WalkTo(World.BoothPlaces[gear].x, World.BoothPlaces[gear].z);
        Do("button RepairHud(Clone)/Repair");
    }

    /// <summary>The Buy button of a booth's slot, for class 0 and an element page.</summary>
    protected static string Buy(string stuff, int slot, string element = "Neutre")
    {
        return "button Hud" + stuff + "/Panels/Warrior/Elements/Pages/" + element + "/Slot" + slot + "/Buy/Button";
    }

    /// <summary>Takes the teleporter to the dungeon and walks up to the boss.</summary>
    protected static GameObject FaceTheBoss()
    {
        WalkTo(0, -25, 3);
        WalkTo(0, 19);
        return GameObject.Find("Boss");
    }

    /// <summary>Takes the teleporter to the timed level.</summary>
    protected static void EnterLevel()
    {
        WalkTo(-20, -15, 1.2f);
        Assert.Equal("Lvl1", EngineHost.SceneName);
    }

    /// <summary>The live objects with that tag, nearest the player first.</summary>
    protected static GameObject[] Tagged(string tag)
    {
        Vector3 p = Player.transform.position;
        return EngineHost.SceneObjects.Where(o => o.activeInHierarchy && o.CompareTag(tag))
            .OrderBy(o => Vector3.Distance(o.transform.position, p)).ToArray();
    }

    /// <summary>How many enemies target the player.</summary>
    protected static int Aggroed()
    {
        return Tagged("Ennemy").Select(e => e.transform.GetChild(0).GetComponent<ennemyAttack>()).Count(a => a != null && a.SavePlayer != null);
    }

    protected static GameObject Player { get { return GameObject.Find("Player"); } }
    protected static T Of<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }
    protected static int Bag(string item) { return Player.GetComponent<playerInventory>().GetNumberItem(item); }

    /// <summary>The essence the boss will give.</summary>
    protected static string Drop(bossEntity boss)
    {
        return (string)typeof(bossEntity).GetField("drop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(boss);
    }

    protected static void NoErrors() { Assert.Empty(EngineHost.Errors); }
}
