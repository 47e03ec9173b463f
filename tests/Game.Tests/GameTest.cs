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

    protected GameTest() { World.Start(prefs); }

    public void Dispose() { File.Delete(prefs); }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected static string Do(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string c in commands) Commands.Execute(c, output);
        return output.ToString();
    }

    protected static GameObject Player { get { return GameObject.Find("Player"); } }
    protected static T Of<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }
    protected static int Bag(string item) { return Player.GetComponent<playerInventory>().GetNumberItem(item); }

    protected static void NoErrors() { Assert.Empty(EngineHost.Errors); }
}
