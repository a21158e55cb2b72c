/*
 * Opens the menu through Play and a GameHost, clicks buttons by name and checks the results on
 * scenes, sprites, prefs, AudioListener volume, printed output and the NPBinding services. Tests
 * that check persistence open Play.Menu twice with one path from Play.NewPrefs, so the second
 * start reads what the first one wrote.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;
using static Play;

/// <summary>The menus and the device services.</summary>
public class MenuTests
{
    static string Sprite(string button) { return GameObject.Find(button).GetComponent<Image>().sprite.name; }

    /// <summary>
    /// Sums the one-shot plays of a clip over every AudioSource, so a count taken before and after
    /// an action shows how often it played.
    /// </summary>
    static int OneShots(string clip)
    {
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Sum(s => s.oneShots.Count(c => c.name == clip));
    }

    [Fact]
    public void LaunchFillsTheSliderShowsTheSplashThenTheMenu()
    {
        GameHost host = Play.Start();
        Slider slider = GameObject.Find("Slider").GetComponent<Slider>();
        host.Wait(0.1f);
        // After 0.1 s the loading slider is full while the Splash scene still shows.
        Assert.Equal(1f, slider.value);
        Assert.Equal("Splash", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The angle is kept to prove later that the Player turns on its own on the menu.
        float angle = GameObject.Find("Player").transform.eulerAngles.z;
        host.Wait(2.5f);
        Assert.Equal(1, Engine.ActiveScene);
        host.Wait(1f);
        Assert.Equal("Main Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        AudioSource music = Find<SoundManager>().GetComponent<AudioSource>();
        Assert.Equal("menu", music.clip.name);
        Assert.True(music.isPlaying);
        // One daily reminder is scheduled to fire at launch time, between 10 s before and 1 s
        // after now.
        CrossPlatformNotification reminder = Assert.Single(NPBinding.NotificationService.Scheduled);
        Assert.Equal(eNotificationRepeatInterval.DAY, reminder.RepeatInterval);
        Assert.InRange((reminder.FireDate - DateTime.Now).TotalSeconds, -10, 1);
        Assert.Contains("Sign-in", Play.Events());
        Assert.NotEqual(angle, GameObject.Find("Player").transform.eulerAngles.z);

        // Opening the menu again still leaves a single reminder.
        Play.Menu();
        Assert.Single(NPBinding.NotificationService.Scheduled);
    }

    [Fact]
    public void SoundButtonMutesAndUnmutesAndTheSettingHoldsOnTheNextStart()
    {
        string prefs = Play.NewPrefs();
        GameHost host = Play.Menu(prefs);
        // Each click flips the sound, writing "off" or "on" to prefs and setting the listener
        // volume and the sprite; the third click leaves it off for the restart below.
        host.Run("click btn_sound");
        Assert.Equal("off", PlayerPrefs.GetString("sound"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("soundOff", Sprite("btn_sound"));
        Assert.Contains("Sound Muted", Play.Events());
        host.Run("click btn_sound");
        Assert.Equal("on", PlayerPrefs.GetString("sound"));
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("soundOn", Sprite("btn_sound"));
        host.Run("click btn_sound");

        host = Play.Menu(prefs);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("soundOff", Sprite("btn_sound"));
    }

    [Fact]
    public void PromoCodesThatAreWrongOrEmptyAreRefusedAndAProUserIsTold()
    {
        GameHost host = Play.Menu();
        host.Run("click btn_removeAds");
        // A wrong code and an empty field, typed with no text, get the same red refusal.
        foreach (string code in new[] { "type inserted_text not-a-code", "type inserted_text" })
        {
            host.Run(code);
            host.Run("click btn_unlockPro");
            Text result = GameObject.Find("txt_link_valid").GetComponent<Text>();
            Assert.Equal("\ninvalid code!", result.text);
            Assert.Equal(Values.COLOR_BASIC_RED, result.color);
            Assert.False(PlayerPrefsManager.getInstance().HasProVersion);
        }

        // For a pro user any code gets a message that pro is already unlocked.
        PlayerPrefsManager.getInstance().UnlockPro(false);
        host.Run("type inserted_text not-a-code");
        host.Run("click btn_unlockPro");
        Assert.Equal("pro version already unlocked!", Play.Text("txt_link_valid"));
    }

    [Fact]
    public void DialogsOpenAndCloseAndAnOpenOneHoldsTheGameBack()
    {
        GameHost host = Play.Menu();
        UIHandler ui = Find<UIHandler>();
        Assert.Contains("open: dialog_info", host.Run("click btn_info"));
        Assert.True(ui.infoDialogOpened);
        // The overlay catches raycasts only while a dialog is open.
        Assert.True(GameObject.Find("Overlay").GetComponent<Image>().raycastTarget);
        Assert.DoesNotContain("open:", host.Run("click btn_return"));
        Assert.False(ui.infoDialogOpened);
        Assert.Contains("open: dialog_removeAds", host.Run("click btn_removeAds"));
        Assert.True(ui.removeAdsDialogOpened);
        host.Run("click btn_return");
        Assert.False(ui.removeAdsDialogOpened);
        Assert.False(GameObject.Find("Overlay").GetComponent<Image>().raycastTarget);

        // Return(1) with no dialog open writes to the error stream; the stream is captured in a
        // StringWriter, and finally restores the old writer even if the call throws.
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try { GameObject.Find("btn_play").GetComponent<Buttons>().Return(1); } finally { Console.SetError(error); }
        Assert.Contains("NO DIALOG TO CLOSE!!!", log.ToString());

        host.Run("click btn_play");
        host.Wait(1.5f);
        host.Run("click btn_continue");
        host.Run("click btn_play");
        host.Wait(1.5f);
        // In a first game the first tap opens the in-game tutorial instead of the countdown, which
        // stays empty until continue is clicked.
        Assert.Contains("open: tutorial_ingame", host.Run("tap right"));
        host.Wait(1f);
        Assert.Equal("", Play.Text("CountDown"));
        host.Run("click btn_continue");
        Assert.Contains("CountDown: 3", host.Run("tap right"));
    }

    [Fact]
    public void LinksOpenTheirAddressesAndTheQuitButtonEndsTheRun()
    {
        GameHost host = Play.Menu();
        string printed = Play.Printed(() =>
        {
            host.Run("click btn_follow1");
            host.Run("click btn_follow2");
            host.Run("click btn_galbetec");
            host.Run("click btn_privacy");
            GameObject.Find("btn_play").GetComponent<Buttons>().SignUpBetaTester();
        });
        // The four link buttons and the beta sign-up each print one https address, and the two
        // follow buttons give two events.
        Assert.Equal(5, printed.Split('\n').Count(l => l.StartsWith("open URL: https://")));
        Assert.Equal(2, Play.Events().Count(e => e == "FollowButtonClicked"));
        Assert.True(PlayerPrefsManager.getInstance().hasSignedUpForBetaTester);
        Assert.Contains("SignedUpForBetaTester", Play.Events());

        host.Run("click btn_quit");
        // The quit button sets the host's Quit flag.
        Assert.True(host.Quit);
    }

    [Fact]
    public void LeaderboardsShowEachModesBoard()
    {
        GameHost host = Play.Menu();
        // A posted score appears on its board as the local player's, and an empty board prints no
        // scores.
        Find<GameServicesManager>().PostScore("TapNHold", 12);
        Assert.Contains("open: dialog_leaderboards", host.Run("click btn_leaderboards"));
        string printed = Play.Printed(() => host.Run("click btn_leaderboard_TapNHold"));
        Assert.Contains("leaderboard highscore_tapAndHold: local player 12", printed);
        Assert.Contains("leaderboard highscore_mixed: no scores", Play.Printed(() => host.Run("click btn_leaderboard_mixed")));
        Assert.Contains("LeaderboardsRequested", Play.Events());
        Assert.DoesNotContain("open:", host.Run("click btn_close"));
    }

    [Fact]
    public void ModeButtonsSelectTheModeTurnTheirIconAndReturnGoesBack()
    {
        GameHost host = Play.Menu();
        host.Run("click btn_play");
        host.Wait(1.5f);
        // Entering the mode select with classic chosen sends no switch event and shows the
        // selected classic sprite.
        Assert.DoesNotContain("GameOver GameMode switched", Play.Events());
        Assert.Equal("classic_orangeSelected", Sprite("btn_classic"));
        // Adding "" turns a missing text into an empty string: classic has no counter, while a
        // locked mode shows 1.
        Assert.Equal("", Play.Text("counter_classic") + "");
        Assert.Equal("1", Play.Text("counter_mixed"));

        string[] buttons = { "btn_classic", "btn_90", "btn_tapNHold", "btn_mixed" };
        string[] modes = { "classic", "90Degrees", "TapNHold", "mixed" };
        // The mixed icon is named mixed_tapNHold.
        string[] icons = { "classic_classic", "90_90", "tapNHold_tapNHold", "mixed_tapNHold" };
        // Each click must change the mode, turn its icon, play one click sound, add exactly one
        // switch event and give the button a Selected sprite.
        for (int i = 0; i < 4; i++)
        {
            int clicks = OneShots("buttonClick");
            float angle = GameObject.Find(icons[i]).transform.eulerAngles.z;
            host.Run("click " + buttons[i]);
            host.Wait(0.5f);
            Assert.Equal(modes[i], GameModeManager.GetGameMode());
            Assert.NotEqual(angle, GameObject.Find(icons[i]).transform.eulerAngles.z);
            Assert.Equal(clicks + 1, OneShots("buttonClick"));
            Assert.Equal(i + 1, Play.Events().Count(e => e == "GameOver GameMode switched"));
            Assert.EndsWith("Selected", Sprite(buttons[i]));
        }
        // The output of both runs is joined, since the menu text may come from either one.
        Assert.Contains("== Main Menu ==", host.Run("click btn_return") + host.Run("wait 1.5"));
    }

    [Fact]
    public void NotificationsAreReported()
    {
        GameHost host = Play.Menu();
        // The notify command delivers a local notification; the other three are raised on the
        // service directly, and the events must come in this order.
        host.Run("notify");
        CrossPlatformNotification n = new CrossPlatformNotification();
        NPBinding.NotificationService.ReceiveRemoteNotification(n);
        NPBinding.NotificationService.LaunchWithLocalNotification(n);
        NPBinding.NotificationService.LaunchWithRemoteNotification(n);
        Assert.Equal(new[] { "ReceivedLocalNotification", "ReceivedRemoteNotification", "OpenedOnLocalNotification", "OpenedOnRemoteNotification" },
            Play.Events().Where(e => e.Contains("Notification")));
    }

    [Fact]
    public void GdprConsentIsAskedUntilAnsweredAndTheAnswerKept()
    {
        string prefs = Play.NewPrefs();
        Play.Menu(prefs);
        PlayerPrefsManager manager = PlayerPrefsManager.getInstance();
        // A new store has no consent and shows the GDPR dialog.
        Assert.False(manager.IsGdprConsentGiven());
        Assert.True(GameObject.Find("dialog_gdpr").activeSelf);
        manager.SetGdprConsent(true);
        Assert.True(manager.IsGdprConsentGiven());
        manager.SetGdprConsent(false);
        Assert.False(manager.IsGdprConsentGiven());

        // After an answer, the next start no longer shows the dialog and keeps the false answer.
        Play.Menu(prefs);
        Assert.False(PlayerPrefsManager.getInstance().IsGdprConsentGiven());
        Assert.Null(GameObject.Find("dialog_gdpr"));
    }
}
