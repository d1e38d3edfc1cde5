using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One engine per process: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A player at the console: one run of the game (the host's Session) on its own save file.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string SavePath;
    public Session Session;

    /// <summary>
    /// The default receipt address is a closed loopback port, so receipt checks get no server.
    /// </summary>
    public Play(int seed = 7, string savePath = null, string receiptUrl = "http://127.0.0.1:9/receipt")
    {
        // A new file for each run keeps one test's saves from reaching another.
        SavePath = savePath ?? Path.Combine(Path.GetTempPath(), "mix-" + Guid.NewGuid().ToString("N") + ".save.json");
        Session = new Session(SavePath, seed, receiptUrl);
    }

    /// <summary>A game past the loading scene; saved values set first, as a returning player would have them.</summary>
    public static Play Started(int seed = 7, bool tutorialDone = false, Action saved = null, string receiptUrl = "http://127.0.0.1:9/receipt")
    {
        Play play = new Play(seed, null, receiptUrl);
        // Saved values are set before the loading wait, so the game reads them at start, as it
        // would for a returning player.
        if (tutorialDone) ObscuredPrefs.SetBool("CompleteTutorial", true);
        saved?.Invoke();
        play.Do("wait 7");
        return play;
    }

    public string Do(string command) => Session.Do(command);

    /// <summary>Starts the game again on the same save file, as a second start does.</summary>
    public void Restart(int seed = 8)
    {
        // Quitting first writes the save, and the next session reads it.
        if (!Session.Ended) Do("quit");
        // The same save path keeps progress, while the seed differs by default.
        Session = new Session(SavePath, seed, "http://127.0.0.1:9/receipt");
        Do("wait 7");
    }

    public string Text(string name) => Session.FindActive(name)?.GetComponent<Text>()?.text;

    public bool Active(string name) => Session.FindActive(name) != null;

    public int Monsters => MixManager.Instance.CurrentSpawnedMonster.Count;

    /// <summary>Taps the gold summon n times.</summary>
    public void Summon(int n)
    {
        for (int i = 0; i < n; i++) Do("tap SummonButton");
    }

    /// <summary>Names of two grid boxes of one race and one star level, or null.</summary>
    public (string, string)? SamePair()
    {
        var boxes = MixDragHandler.Instance.CurrentInfoBoxList;
        foreach (var a in boxes)
            foreach (var b in boxes)
                if (a != b && a.RaceIndex == b.RaceIndex && a.StarLevel == b.StarLevel) return (a.name, b.name);
        return null;
    }

    public void Dispose()
    {
        if (!Session.Ended) Session.Do("quit");
        // File.Delete does nothing when no file was written.
        File.Delete(SavePath);
    }
}
