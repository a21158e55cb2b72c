using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host on a fresh PlayerPrefs file and plays it as a user would.</summary>
static class Play
{
    public static string NewPrefs()
    {
        return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
    }

    public static GameHost Start(string prefs = null, int seed = 1)
    {
        GameHost host = new GameHost(prefs ?? NewPrefs());
        UnityEngine.Random.InitState(seed);
        return host;
    }

    public static GameHost Menu(string prefs = null)
    {
        GameHost host = Start(prefs);
        host.Wait(4);
        return host;
    }

    /// <summary>From the main menu into the Game scene of a mode, tutorials closed.</summary>
    public static GameHost Game(string modeButton, string prefs = null)
    {
        GameHost host = Menu(prefs);
        host.Run("click btn_play");
        host.Wait(1.5f);
        if (GameObject.Find("tutorial_selection")) host.Run("click btn_continue");
        host.Run("click " + modeButton);
        host.Run("click btn_play");
        host.Wait(1.5f);
        if (GameObject.Find("tutorial_ingame")) host.Run("click btn_continue");
        return host;
    }

    /// <summary>Taps to start, then waits out the countdown.</summary>
    public static void Go(GameHost host)
    {
        host.Run("tap right");
        host.Wait(2f);
    }

    /// <summary>Runs frames until the condition holds, at most the given seconds; true if it held.</summary>
    public static bool Until(GameHost host, float seconds, Func<bool> condition)
    {
        for (float t = 0; t < seconds; t += GameHost.FrameTime)
        {
            if (condition()) return true;
            host.Wait(GameHost.FrameTime);
        }
        return condition();
    }

    public static List<string> Events()
    {
        return Analytics.Events.Select(e => e.Key).ToList();
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>Captures what the stand-ins print while the action runs.</summary>
    public static string Printed(Action action)
    {
        TextWriter original = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); } finally { Console.SetOut(original); }
        return writer.ToString();
    }
}
