// Stand-in for the Unity player that would load the game's scripts: it builds the scenes, runs
// frames of 1/60 s, takes the typed commands and prints the screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Object = UnityEngine.Object;

public class GameHost
{
    public const float FrameTime = 1f / 60f;

    public readonly Scenes Scenes = new Scenes();

    /// <summary>Starts the game as a device would: from scene 0, with the saved PlayerPrefs.</summary>
    public GameHost(string prefsPath = null)
    {
        // The path comes from the argument, else the PLAYERPREFS_PATH environment variable, else
        // whatever PlayerPrefs already holds. It is set before Engine.Reset and LoadScene, so the
        // first scene's scripts read their saved values from that file.
        PlayerPrefs.FilePath = prefsPath ?? Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? PlayerPrefs.FilePath;
        Engine.Reset();
        // Register must run before LoadScene(0). It builds the prefabs and adds the scenes in
        // order, so index 0 is "LoadingScreen".
        Scenes.Register();
        Engine.LoadScene(0);
    }

    public bool Quit { get { return Application.quitRequested; } }

    public void Wait(float seconds)
    {
        // Seconds are rounded to whole frames. For example, 0.5 s gives 30 frames, and 0.005 s
        // gives RoundToInt(0.3) = 0 frames, so nothing runs. The loop stops early once
        // Application.Quit has been requested.
        for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime) && !Quit; i++) Engine.Frame(FrameTime);
    }

    public void Click(string name)
    {
        GameObject button = GameObject.Find(name);
        // The object must be found by this name and also be a key in Scenes.OnClick. Otherwise the
        // command fails with an ArgumentException instead of doing nothing.
        if (button == null || !Scenes.OnClick.ContainsKey(button)) throw new ArgumentException("no active button " + name);
        Scenes.OnClick[button]();
        // One frame runs after the click so that whatever the click started shows up in the screen
        // that Run returns.
        Engine.Frame(FrameTime);
    }

    public void Hold(Vector2 point, float seconds)
    {
        Engine.Press(point.x, point.y);
        // Math.Max keeps the press down for at least one frame. A tap passes FrameTime, so it
        // presses for one frame.
        Wait(Math.Max(seconds, FrameTime));
        Engine.Release();
        // One more frame runs after Release so the game handles the release before the screen is
        // read.
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same way whatever the machine's locale.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static Vector2 Point(string[] words)
    {
        // "left" and "right" mean a quarter and three quarters of the screen width, at half its
        // height. Any other word is read as x, with y in the next word. Hold's seconds are always
        // the last word, so both "hold left 2" and "hold 100 200 2" work.
        if (words[1] == "left") return new Vector2(UnityEngine.Screen.width * 0.25f, UnityEngine.Screen.height * 0.5f);
        if (words[1] == "right") return new Vector2(UnityEngine.Screen.width * 0.75f, UnityEngine.Screen.height * 0.5f);
        return new Vector2(Number(words[1]), Number(words[2]));
    }

    /// <summary>Carries out one typed command and returns the screen after it.</summary>
    public string Run(string line)
    {
        // Empty entries are dropped, so extra spaces are harmless, and a blank line becomes
        // "show". A command missing its arguments throws an IndexOutOfRangeException when words[1]
        // is read.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length == 0 ? "show" : words[0])
        {
            case "wait": Wait(Number(words[1])); break;
            case "click": Click(words[1]); break;
            // The named object's Text gets the rest of the line, rejoined with single spaces.
            case "type": GameObject.Find(words[1]).GetComponent<Text>().text = string.Join(" ", words.Skip(2)); break;
            case "tap": Hold(Point(words), FrameTime); break;
            case "hold": Hold(Point(words), Number(words[words.Length - 1])); break;
            // Fires the receive event once for each notification scheduled so far; the scheduled
            // list is kept, not emptied.
            case "notify": NPBinding.NotificationService.DeliverLocalNotifications(); break;
            case "quit": Application.Quit(); break;
            case "show": break;
            default: throw new ArgumentException("unknown command: " + words[0]);
        }
        return Screen();
    }

    static string Place(Component c) { return c.transform.position.ToString(); }

    /// <summary>The renderer's stand-in: the scene, its texts, open dialogs, buttons and what is in flight.</summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        screen.AppendLine("== " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " ==");
        // Texts with an empty string are left out, and newlines become spaces so that each Text
        // stays on one output line.
        foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.text.Length > 0))
            screen.AppendLine(text.name + ": " + text.text.Replace("\n", " "));
        UIHandler ui = Object.FindObjectOfType<UIHandler>();
        if (ui != null)
        {
            // Reads every public GameObject field of UIHandler by reflection, so a new dialog
            // field is listed with no change here. A dialog counts as open by its own activeSelf.
            string[] open = typeof(UIHandler).GetFields().Where(f => f.FieldType == typeof(GameObject))
                .Select(f => (GameObject)f.GetValue(ui)).Where(d => d != null && d.activeSelf).Select(d => d.name).ToArray();
            if (open.Length > 0) screen.AppendLine("open: " + string.Join(", ", open));
        }
        // OnClick keeps the keys of earlier scenes too. The `b &&` test uses Unity's bool
        // conversion to skip destroyed objects, and activeInHierarchy skips buttons inside closed
        // dialogs. A button with a sprite shows its name in brackets, e.g. btn_sound[soundOn].
        string[] buttons = Scenes.OnClick.Keys.Where(b => b && b.activeInHierarchy)
            .Select(b => b.name + (b.GetComponent<Image>().sprite ? "[" + b.GetComponent<Image>().sprite.name + "]" : "")).ToArray();
        if (buttons.Length > 0) screen.AppendLine("buttons: " + string.Join(" ", buttons));
        // Index 4 is "Game" in the order Scenes.Register adds the scenes.
        if (Engine.ActiveScene == 4)
        {
            screen.AppendLine("player: blue " + Place(GameObject.Find("ballBlue").transform) + " orange " + Place(GameObject.Find("ballOrange").transform));
            // Only rhythm balls whose IsActive is true are printed.
            foreach (RhythmBall ball in Object.FindObjectsOfType<RhythmBall>().Where(b => b.IsActive))
                screen.AppendLine("ball " + ball.Color + " " + Place(ball));
            foreach (ComboObstacles item in Object.FindObjectsOfType<ComboObstacles>())
                screen.AppendLine("combo item " + item.Color + " " + Place(item));
            foreach (ComboPowerup item in Object.FindObjectsOfType<ComboPowerup>())
                screen.AppendLine("combo power-up " + Place(item));
            foreach (Powerup item in Object.FindObjectsOfType<Powerup>())
                screen.AppendLine("slow-motion power-up " + Place(item));
        }
        return screen.ToString();
    }
}
