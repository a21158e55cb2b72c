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

    static float AngleOf(Vector3 p) { return Mathf.Atan2(p.y, p.x) / Mathf.PI * 180f; }

    /// <summary>
    /// Plays classic or 90Degrees as a player reading the screen: taps so that the nearest ball or
    /// combo item coming in meets the player ball of its own colour (right turns clockwise, left
    /// counter-clockwise). Stops when the run ends, the condition holds or the time is up.
    /// </summary>
    public static void AutoPlay(GameHost host, float seconds, Func<bool> until = null)
    {
        Dictionary<Obstacles, float> last = new Dictionary<Obstacles, float>();
        int cooldown = 0;
        for (float t = 0; t < seconds && Engine.ActiveScene == 4 && !(until != null && until()); t += GameHost.FrameTime)
        {
            Obstacles next = null;
            float nearest = float.MaxValue;
            foreach (Obstacles o in UnityEngine.Object.FindObjectsOfType<Obstacles>().Where(o => o.IsActive && o.Color != null))
            {
                Vector3 p = o.transform.position;
                float distance = Mathf.Sqrt(p.x * p.x + p.y * p.y);
                bool coming = !last.TryGetValue(o, out float before) || distance < before;
                last[o] = distance;
                if (coming && distance > 1.2f && distance < nearest) { nearest = distance; next = o; }
            }
            if (cooldown > 0) cooldown--;
            if (next != null && cooldown == 0 && nearest < 4f)
            {
                Vector3 mine = GameObject.Find(next.Color == "blue" ? "ballBlue" : "ballOrange").transform.position;
                float d = (AngleOf(next.transform.position) - AngleOf(mine) + 540f) % 360f - 180f;
                if (Mathf.Abs(d) > 10f)
                {
                    host.Run(d < 0 ? "tap right" : "tap left");
                    cooldown = 12;
                    continue;
                }
            }
            host.Wait(GameHost.FrameTime);
        }
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static int Score()
    {
        return GameState.getInstance().getScore();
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
