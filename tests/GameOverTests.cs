/*
 * Ends runs through Lose and checks what the game over writes: prefs, analytics, leaderboards and
 * ad counts, then the buttons of the Game Over screen. Other tests call PlayerPrefsManager and
 * GameServicesManager directly. The last test reopens the game on the same prefs file to read what
 * survived and how it is stored.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using VoxelBusters.NativePlugins;
using Xunit;
using static Play;

/// <summary>The game over, sharing and saved progress, and the rules they rest on.</summary>
public class GameOverTests
{
    /// <summary>Plays a run until the score reaches the given points, then lets it end.</summary>
    static int Lose(GameHost host, int points)
    {
        // Play.Go starts the run and AutoPlay plays for at most 60 s until the target; then play
        // stops and Until waits up to 60 s for scene 4, the game, to be left. The score is read
        // after the end, so with a multiplier it can be above points, and the checks compare with
        // that value.
        Play.Go(host);
        Play.AutoPlay(host, 60f, () => Score() >= points);
        Assert.True(Play.Until(host, 60f, () => Engine.ActiveScene != 4));
        host.Wait(1f);
        Assert.Equal("Game Over", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        return Score();
    }

    [Fact]
    public void GameOverRecordsTheRunAndShowsIt()
    {
        GameHost host = Play.Game("btn_classic");
        int score = Lose(host, 3);
        PlayerPrefsManager prefs = PlayerPrefsManager.getInstance();
        Assert.Equal(score, prefs.GetHighscore("classic"));
        Assert.Equal(1, prefs.GetGamesPlayed("classic"));
        Assert.Equal(1, prefs.gamesPlayedSession);
        // The event name is "gameOver" with the mode appended, and its data holds the score under
        // "score".
        Assert.Equal(score, Analytics.Events.Single(e => e.Key == "gameOverclassic").Value["score"]);
        Assert.Contains("RgameOver", Play.Events());
        // The classic board is keyed "highscore_classic"; the TapNHold key differs from its mode
        // name, as the highscore test below shows.
        Assert.Equal(score, NPBinding.GameServices.Leaderboards["highscore_classic"]);
        Assert.Equal(1, Advertisement.shown);
        Assert.Contains("ShowAd", Play.Events());

        Assert.Equal("Score: " + score, Play.Text("Result"));
        Assert.Equal(": " + score, Play.Text("Highscore"));
        Assert.Equal(": 1", Play.Text("GamesPlayed"));
        // A free user is offered a continue for an ad; after a pro unlock the same text counts
        // SecondTries instead, as the "10 left" check below shows.
        Assert.Equal("watch ad", Play.Text("ContinueText"));
        Assert.Equal("", Play.Text("ButtonLabel"));
    }

    [Fact]
    public void AFreeUsersPopupsOpenAfterASecondAndClose()
    {
        GameHost host = Play.Game("btn_classic");
        Lose(host, 1);
        foreach (string popup in new[] { "popup_removeAds", "popup_betaTester" })
        {
            // Each pass reruns the Game Over start and waits 1.1 s, just past the one-second
            // delay; a popup need not come on every start, so up to 40 tries are made before
            // NotNull fails.
            for (int i = 0; i < 40 && !GameObject.Find(popup); i++)
            {
                Find<SceneStartManager>().GameOverSceneStart();
                host.Wait(1.1f);
            }
            Assert.NotNull(GameObject.Find(popup));
            while (GameObject.Find("btn_close")) host.Run("click btn_close");
            Assert.Null(GameObject.Find(popup));
        }
        Assert.Contains("Beta Tester Dialog Shown", Play.Events());
    }

    [Fact]
    public void RetryPlaysTheSelectedModeAgainAndHomeGoesBack()
    {
        GameHost host = Play.Game("btn_classic");
        Lose(host, 1);
        // Retry reloads scene 4 in classic with its level and with the score and its label back at
        // 0.
        host.Run("click btn_retry");
        host.Wait(1.5f);
        Assert.Equal(4, Engine.ActiveScene);
        Assert.Equal("goldTeethEasy", GameModeManager.level);
        Assert.Equal(0, Score());
        Assert.Equal("0", Play.Text("Score"));

        Lose(host, 1);
        // The mode buttons also work on the Game Over screen, and the retry after the click plays
        // the 90Degrees level, sparks.
        host.Run("click btn_90");
        Assert.Equal("90Degrees", GameModeManager.GetGameMode());
        host.Run("click btn_retry");
        host.Wait(1.5f);
        Assert.Equal("sparks", GameModeManager.level);

        Lose(host, 1);
        host.Run("click btn_home");
        // Going home leaves the player's turn counter on a whole number of turns.
        Assert.Equal(0f, Find<PlayerControl>().counter % 360f);
        Assert.Contains("== Main Menu ==", host.Run("wait 1.5"));
    }

    [Fact]
    public void ARunOfThirtyUnlocksTheNextModeForGood()
    {
        GameHost host = Play.Game("btn_classic");
        Lose(host, 30);
        PlayerPrefsManager prefs = PlayerPrefsManager.getInstance();
        Assert.True(prefs.GetUnlockedLevel("90Degrees"));
        Assert.Equal("", Play.Text("counter_90Degrees"));
        Assert.Single(Play.Events(), "levelUp");
        // Two plays would spend a locked mode's single play, yet after the unlock the button stays
        // out of grey.
        prefs.AddGamesPlayed("90Degrees");
        prefs.AddGamesPlayed("90Degrees");
        host.Run("click btn_90");
        Assert.DoesNotContain("grey", GameObject.Find("btn_90").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void SharingShowsTheScoreAndTheFifthShareUnlocksPro()
    {
        GameHost host = Play.Game("btn_classic");
        int score = Lose(host, 2);
        Assert.Contains("open: dialog_share", host.Run("click btn_share"));
        string printed = Play.Printed(() =>
        {
            foreach (string platform in new[] { "messaging", "email", "facebook", "whatsapp", "twitter" })
                host.Run("click btn_share_" + platform);
        });
        // The score and the mode name are built into the message that the shares use.
        string message = "Just reached a score of " + score + " in #Codots at classic!";
        Assert.Contains("share via message: " + message, printed);
        Assert.Contains("share via mail: Just scored a crazy score on Codots! / " + message, printed);
        Assert.Contains("share via facebook: [screenshot attached]", printed);
        Assert.Contains("share via whatsapp: " + message, printed);
        Assert.Contains("share via twitter: " + message, printed);
        // Exactly four of the printed lines carry the store link.
        Assert.Equal(4, printed.Split('\n').Count(l => l.Contains("https://play.google.com/store/apps/details?id=")));
        Assert.Equal(new[] { "SharedViaMessaging", "SharedViaMail", "SharedViaFacebook", "SharedViaWhatsApp", "SharedViaTwitter" },
            Play.Events().Where(e => e.StartsWith("SharedVia")));
        // The fifth share unlocks pro once and gives 10 SecondTries; the sixth share below does
        // not report the unlock again.
        Assert.Single(Play.Events(), "UnlockedProBySharing");
        Assert.True(PlayerPrefsManager.getInstance().HasProVersion);
        Assert.Equal(10, PlayerPrefsManager.getInstance().SecondTries);

        host.Run("click btn_share_twitter");
        Assert.Single(Play.Events(), "UnlockedProBySharing");
        host.Run("click btn_retry");
        host.Wait(1.5f);
        Lose(host, 1);
        // The count stays at 1, the ad of the first game over, because a pro user's game over
        // shows none.
        Assert.Equal(1, Advertisement.shown);
        Assert.Equal("10 left", Play.Text("ContinueText"));
    }

    [Fact]
    public void HighscoresAreKeptOnlyWhenBeatenAndAMissedUploadIsSentAgain()
    {
        Play.Menu();
        PlayerPrefsManager prefs = PlayerPrefsManager.getInstance();
        // A lower score does not replace a kept highscore.
        prefs.SetHighscore("TapNHold", 40);
        prefs.SetHighscore("TapNHold", 20);
        Assert.Equal(40, prefs.GetHighscore("TapNHold"));

        // Posting 20 sends the kept 40 to the board instead, and 40 is recorded as the uploaded
        // score.
        Find<GameServicesManager>().PostScore("TapNHold", 20);
        Assert.Equal(40, NPBinding.GameServices.Leaderboards["highscore_tapAndHold"]);
        Assert.Equal(40, prefs.GetUploadedScore("TapNHold"));
        Find<GameServicesManager>().PostScore("mixed", 7);
        Assert.Equal(7, NPBinding.GameServices.Leaderboards["highscore_mixed"]);
    }

    [Fact]
    public void ALockedModeHasOnePlayThatRunsOutAndClassicNever()
    {
        Play.Menu();
        PlayerPrefsManager prefs = PlayerPrefsManager.getInstance();
        // A locked mode starts with one play; classic reports int.MaxValue, so it never runs out.
        Assert.Equal(1, prefs.GetPlayableCounter("TapNHold"));
        Assert.Equal(int.MaxValue, prefs.GetPlayableCounter("classic"));
        prefs.AddGamesPlayed("TapNHold");
        prefs.AddGamesPlayed("classic");
        Assert.Equal(0, prefs.GetPlayableCounter("TapNHold"));
        // GetPlayable takes an index; here 3 answers for TapNHold, whose play is spent, and 1
        // stays playable.
        Assert.False(prefs.GetPlayable(3));
        Assert.True(prefs.GetPlayable(1));
        prefs.AddGamesPlayed("TapNHold");
        // A further play leaves the counter at 0, not below it.
        Assert.Equal(0, prefs.GetPlayableCounter("TapNHold"));

        // Once unlocked, a mode stays playable however many games are played.
        prefs.UnlockNewLevel("TapNHold");
        prefs.AddGamesPlayed("TapNHold");
        Assert.True(prefs.GetPlayable(3));
    }

    [Fact]
    public void ProgressIsReadBackEncryptedAndAStaleStoreIsCleared()
    {
        string path = Play.NewPrefs();
        GameHost host = Play.Game("btn_classic", path);
        int score = Lose(host, 30);
        // Five messaging shares unlock pro and the sound button mutes, so the reloaded store has
        // pro, 10 tries and volume 0 to check.
        host.Run("click btn_share");
        for (int i = 0; i < 5; i++) host.Run("click btn_share_messaging");
        host.Run("click btn_home");
        host.Wait(1.5f);
        host.Run("click btn_sound");

        Play.Menu(path);
        PlayerPrefsManager prefs = PlayerPrefsManager.getInstance();
        Assert.Equal(score, prefs.GetHighscore("classic"));
        Assert.Equal(1, prefs.GetGamesPlayed("classic"));
        Assert.True(prefs.GetUnlockedLevel("90Degrees"));
        Assert.True(prefs.HasProVersion);
        Assert.Equal(10, prefs.SecondTries);
        Assert.Equal(0f, AudioListener.volume);

        // The file is JSON with Ints and Strings maps: no key name appears in clear, no int is
        // stored and no string equals the score, so the values are kept encrypted as strings.
        string file = File.ReadAllText(path);
        foreach (string key in new[] { "highscore", "gamesPlayed", "unlockedLevel", "hasProVersion", "seconTries", "firstSession" })
            Assert.DoesNotContain(key, file);
        JsonElement stored = JsonDocument.Parse(file).RootElement;
        Assert.Empty(stored.GetProperty("Ints").EnumerateObject());
        Assert.DoesNotContain(stored.GetProperty("Strings").EnumerateObject(), p => p.Value.GetString() == score.ToString());

        // firstSession at 0 marks the store stale: the next start clears progress and pro, while
        // the muted sound holds.
        ZPlayerPrefs.SetInt("firstSession", 0);
        Play.Menu(path);
        Assert.Equal(0, PlayerPrefsManager.getInstance().GetHighscore("classic"));
        Assert.False(PlayerPrefsManager.getInstance().HasProVersion);
        Assert.Equal(0f, AudioListener.volume);
    }
}
