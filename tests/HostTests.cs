/*
 * Walks a new user's first session with the host's text commands, each Run returning the screen
 * text that is checked: the menu, the mode select, the countdown, the colour switch, an
 * auto-played run and its Game Over.
 */
using UnityEngine;
using Xunit;

public class HostTests
{
    [Fact]
    public void NewUserStartsAClassicRunAndLosesIt()
    {
        GameHost host = Play.Start();
        Assert.Contains("== Main Menu ==", host.Run("wait 4"));
        host.Run("click btn_play");
        string select = host.Run("wait 1.5");
        Assert.Contains("== Select Mode ==", select);
        Assert.Contains("btn_classic", select);
        // A locked mode's counter shows the one play it has.
        Assert.Contains("counter_90Degrees: 1", select);
        host.Run("click btn_classic");
        host.Run("click btn_play");
        Assert.Contains("== Game ==", host.Run("wait 1.5"));
        host.Run("click btn_continue");
        Assert.True(Play.Until(host, 1f, () => Play.Text("TapToStart") == "Tap To Start"));

        // The first tap starts the countdown at 3; it reads 2 after 0.5 s and GO! at 1.5 s.
        Assert.Contains("CountDown: 3", host.Run("tap right"));
        host.Run("wait 0.5");
        Assert.Equal("2", Play.Text("CountDown"));
        host.Run("wait 1");
        Assert.Equal("GO!", Play.Text("CountDown"));
        float blue = GameObject.Find("ballBlue").transform.position.y;
        host.Run("tap right");
        host.Wait(0.3f);
        // A tap moves the blue ball to the mirror of its height, within two decimals.
        Assert.Equal(-blue, GameObject.Find("ballBlue").transform.position.y, 2);
        Play.AutoPlay(host, 20f, () => Play.Score() >= 5);
        Assert.Equal(4, Engine.ActiveScene);
        Assert.Equal("5", Play.Text("Score"));

        Assert.True(Play.Until(host, 100f, () => Engine.ActiveScene != 4));
        string over = host.Run("wait 1");
        Assert.Contains("== Game Over ==", over);
        Assert.Matches("Result: Score: \\d+", over);
        Assert.Contains("GamesPlayed: : 1", over);
    }
}
