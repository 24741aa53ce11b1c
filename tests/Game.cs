using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as the program does, with records in a fresh file unless kept from the last start.</summary>
static class Game
{
    public static void Start(string scene, int seed = 1, bool keepRecords = false)
    {
        var prefs = Path.Combine(Path.GetTempPath(), "dangomusi-test.prefs");
        if (!keepRecords) File.Delete(prefs);
        Host.PlayerPrefsFile = prefs;
        Play.Start(scene, seed);
    }

    public static string Run(params string[] lines)
    {
        string output = "";
        foreach (var line in lines) output += Play.Run(line);
        return output;
    }
}
