// The host program: does Unity's part for the game's scenes. It builds the named scene in code and
// plays it headless, one typed command a line; `show` prints what the screen would hold.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Checks the first argument against Scenes.Names, starts that scene, then feeds each input
    /// line to Play.Run until end of input. With no valid scene it prints the usage line and exits.
    /// </summary>
    public static void Main(string[] args)
    {
        // Only the names in Scenes.Names pass this check. "tutorial" and "credit" are registered
        // too, but they are not in that list.
        if (args.Length < 1 || !Scenes.Names.Contains(args[0]))
        {
            Console.WriteLine("usage: example SCENE [SEED]   SCENE: " + string.Join(", ", Scenes.Names));
            return;
        }
        // The second argument is read with int.Parse, which throws on text that is not a number.
        // Without it the seed is Environment.TickCount, so runs repeat only when seeded.
        Play.Start(args[0], args.Length > 1 ? int.Parse(args[1]) : Environment.TickCount);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Play.Run(line);
            // Commands with nothing to print return "", so nothing is written for them.
            if (output.Length > 0) Console.Write(output);
        }
    }
}

/// <summary>Starts a scene and runs the typed commands on it; the tests use it as the program does.</summary>
public static class Play
{
    public static void Start(string scene, int seed)
    {
        Scenes.Register();
        Host.Seed(seed);
        Host.Start(scene);
    }

    /// <summary>Runs one command and returns what it prints.</summary>
    public static string Run(string line)
    {
        // Splits into at most two parts, so an argument with spaces stays whole. For example,
        // "click ItemHageru (1)" gives "click" and "ItemHageru (1)".
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string arg = words.Length > 1 ? words[1].Trim() : "";
        KeyCode key;
        int frames;
        float value;
        switch (words[0])
        {
            // Each case has a guard, so an argument that fails to parse falls past the switch to
            // "cannot read". Keys are KeyCode names, as in "tap Space".
            case "down" when Enum.TryParse(arg, out key): Host.KeyDown(key); return "";
            case "up" when Enum.TryParse(arg, out key): Host.KeyUp(key); return "";
            // The key is held for exactly one Step, so it is down for one frame and then released.
            case "tap" when Enum.TryParse(arg, out key): Host.KeyDown(key); Host.Step(); Host.KeyUp(key); return "";
            case "wait" when int.TryParse(arg, out frames): Host.Step(frames); return "";
            case "click" when arg.Length > 0: Host.Click(arg); Host.Step(); return "";
            // The invariant culture makes "0.5" parse the same in every locale. As with click, one
            // frame is stepped so the change takes effect.
            case "slide" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out value): Host.Slide(value); Host.Step(); return "";
            // "show" with no argument passes "", and every name starts with "", so every object is
            // listed.
            case "show": return Show(arg);
        }
        return "cannot read: " + line + "\n";
    }

    public static string Show(string prefix)
    {
        var lines = new List<string>();
        foreach (var go in Host.Objects.Where(g => g.name.StartsWith(prefix, StringComparison.Ordinal)))
        {
            var t = go.transform;
            // Only the z Euler angle is printed, with one decimal. lossyScale is the world scale,
            // so a parent's scale is included.
            var line = go.name + " " + t.position + " rot " + t.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture) + " scale " + t.lossyScale;
            var text = go.GetComponent<Text>();
            if (text != null) line += " text \"" + Escape(text.text) + "\" " + text.color;
            var mesh = go.GetComponent<TextMesh>();
            if (mesh != null) line += " text \"" + Escape(mesh.text) + "\" " + mesh.color;
            // "playing" is added if any AudioSource on the object is playing.
            if (go.GetComponents<AudioSource>().Any(a => a.isPlaying)) line += " playing";
            var animator = go.GetComponent<Animator>();
            if (animator != null && animator.TrueBools.Length > 0) line += " [" + string.Join(", ", animator.TrueBools) + "]";
            var fade = go.GetComponent<FadeCamera>();
            if (fade != null) line += " cover " + fade.cover.ToString("0.00", CultureInfo.InvariantCulture);
            lines.Add(line);
        }
        // The clipboard line comes after the objects, and only when the copy buffer is not empty.
        if (!string.IsNullOrEmpty(GUIUtility.systemCopyBuffer))
            lines.Add("clipboard: " + GUIUtility.systemCopyBuffer);
        return string.Concat(lines.Select(l => l + "\n"));
    }

    /// <summary>
    /// Null becomes "", and newlines become a literal \n, so each object stays on one output line.
    /// </summary>
    static string Escape(string s) { return (s ?? "").Replace("\n", "\\n"); }
}
