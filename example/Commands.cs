/*
 * Turns one typed line into engine input. The first word picks the command, and the rest are its
 * arguments, parsed with the invariant culture. The mouse, click, key and button commands go
 * through EngineHost. Click, key and button then step one World.Frame so the scripts read the
 * input, while wait runs whole frames through World.Run. Show lists the active scene objects as
 * text, the UI first, then the tagged game objects and spells. A line that matches no guarded
 * case, including an empty one, ends in the usage message.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The player's typed commands: wait, click, mouse, key, button, show, quit.</summary>
public static class Commands
{
    public static void Execute(string line, TextWriter output)
    {
        // At most two parts, so a button path keeps its spaces: "button Canvas/Ok Button" gives
        // "button" and "Canvas/Ok Button".
        string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string[] xz = w.Length > 1 ? w[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
        float x = 0, z = 0;
        // True only for exactly two numbers: "click 3.5 -2" sets x = 3.5 and z = -2, while "click
        // 3" or "click 1 2 3" fall through to the usage message.
        bool point = xz.Length == 2 && Number(xz[0], out x) && Number(xz[1], out z);
        switch (w.Length == 0 ? "" : w[0])
        {
            case "wait" when xz.Length == 1 && Number(xz[0], out float seconds) && seconds >= 0:
                World.Run(seconds);
                return;
            case "click" when point:
                EngineHost.SetMouse(x, z);
                EngineHost.HoldFire1();
                EngineHost.Step(World.Frame);
                return;
            case "mouse" when point:
                EngineHost.SetMouse(x, z);
                return;
            // The name must match a KeyCode member in case; Enum.TryParse also accepts a number
            // such as "0".
            case "key" when xz.Length == 1 && Enum.TryParse(xz[0], out KeyCode key):
                EngineHost.Press(key);
                EngineHost.Step(World.Frame);
                return;
            case "button" when w.Length == 2:
                Button button = GameObject.Find(w[1])?.GetComponent<Button>();
                if (button == null || !button.enabled || !button.interactable)
                {
                    output.WriteLine("no active, interactable button at " + w[1]);
                    return;
                }
                EngineHost.PointAtUI();
                button.onClick.Invoke();
                EngineHost.Step(World.Frame);
                return;
            case "show" when w.Length == 1:
                Show(output);
                return;
            case "quit" when w.Length == 1:
                Application.Quit();
                return;
        }
        output.WriteLine("unknown command: " + line.Trim() + " (wait S, click X Z, mouse X Z, key K, button PATH, show, quit)");
    }

    static bool Number(string s, out float value)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Names from the root down, such as HudHotel/Frame/Window; the button command takes a path in
    /// the same form.
    /// </summary>
    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    static readonly (Color colour, string name)[] Colours = { (Color.white, "white"), (Color.red, "red"), (Color.yellow, "yellow"), (Color.blue, "blue") };

    /// <summary>A colour by the name the scripts give it, else as r g b.</summary>
    static string Name(Color c)
    {
        foreach (var (colour, name) in Colours) if (colour == c) return name;
        // A colour outside the table prints with up to two decimals: (0.5, 0.25, 1) gives "0.5
        // 0.25 1".
        return FormattableString.Invariant($"{c.r:0.##} {c.g:0.##} {c.b:0.##}");
    }

    /// <summary>The screen as text: the scene, the texts, the sliders, the images with their
    /// colours, and the player, enemies (with their colours), resources and spells with their
    /// positions.</summary>
    public static void Show(TextWriter output)
    {
        output.WriteLine("scene " + EngineHost.SceneName);
        // One list of active objects serves both passes, so the UI lines come before the world
        // objects.
        var live = EngineHost.SceneObjects.Where(o => o.activeInHierarchy).ToList();
        foreach (GameObject o in live)
        {
            Text text = o.GetComponent<Text>();
            if (text != null && text.enabled) output.WriteLine("text " + Path(o.transform) + ": " + text.text.Trim().Replace("\n", " | "));
            Slider slider = o.GetComponent<Slider>();
            if (slider != null) output.WriteLine(FormattableString.Invariant($"slider {Path(o.transform)}: {slider.value:0.#}/{slider.maxValue:0.#}"));
            Image image = o.GetComponent<Image>();
            if (image != null && image.enabled) output.WriteLine("image " + Path(o.transform) + ": " + Name(image.color));
        }
        foreach (GameObject o in live)
        {
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
            if (o.CompareTag("Player") || o.CompareTag("Ennemy") || o.CompareTag("Ressource"))
                output.WriteLine(o.tag.ToLowerInvariant() + " " + o.name + " at " + o.transform.position + (sprite != null ? ", " + Name(sprite.color) : ""));
            else if (o.GetComponent<Life_Spell>() != null || o.GetComponent<SpellCible>() != null)
                output.WriteLine("spell " + o.name + " at " + o.transform.position);
        }
    }
}
