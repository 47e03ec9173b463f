using System;
using UnityEngine;

/// <summary>The start: builds the game's prefabs and scenes, loads the village, then reads one
/// command a line (see Commands) until quit or the end of input.</summary>
public static class Program
{
    public static void Main()
    {
        World.Start("PlayerPrefs.txt");
        bool quitting = false;
        Application.quitting += () => quitting = true;
        string line;
        while (!quitting && (line = Console.ReadLine()) != null)
            Commands.Execute(line, Console.Out);
        if (!quitting) Application.Quit();
    }
}
