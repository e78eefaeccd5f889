using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, as Unity's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh run of the game: nothing saved, the menu loaded by the host, and
/// then drives it through the host's command handler.
/// </summary>
public abstract class HostTest
{
    protected readonly string started;

    protected HostTest()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        InGameUI.isGameStart = false;
        ShowAds.Instance.isInitialized = false;
        started = Capture(Program.Start);
    }

    protected static string Capture(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    protected static string Run(params string[] lines) => Capture(() => { foreach (var line in lines) Program.Run(line); });

    protected static string Get(string path) => Run("get " + path).Trim();

    protected static int Count(string output, string line) => output.Split('\n').Count(l => l.Trim() == line);

    protected static GameObject Named(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

    protected static T Script<T>() => Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null);
}
