/*
 * Drives the game through the Play helpers and a GameHost, then checks the PlayerPrefsManager and
 * GameState singletons, components found by name and the list from Play.Events. Each test builds
 * its state on top of Play.Menu before acting, and Find comes from the static Play import.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Rules that once gave wrong results: the next mode's unlock, the mode buttons' colours, the ad and
/// messaging analytics, and the turns of the 90Degrees values.</summary>
public class FaultTests
{
    [Fact]
    public void AClassicGameOfThirtyUnlocks90DegreesAndItsCounterShowsTheIcon()
    {
        GameHost host = Play.Menu();
        GameState state = GameState.getInstance();
        state.reset();
        // Thirty score steps and then GameOver reach the score that unlocks 90Degrees but not the
        // mode after it.
        for (int i = 0; i < 30; i++) state.increaseScore();
        state.GameOver();

        PlayerPrefsManager prefs = PlayerPrefsManager.getInstance();
        Assert.True(prefs.GetUnlockedLevel("90Degrees"));
        Assert.False(prefs.GetUnlockedLevel("TapNHold"));
        // This Assert.Single overload counts only the items equal to "levelUp", so other events
        // may be in the list; the second GameOver below must not add another one.
        Assert.Single(Play.Events(), "levelUp");
        state.GameOver();
        Assert.Single(Play.Events(), "levelUp");

        host.Run("click btn_play");
        host.Wait(1.5f);
        // Once 90Degrees is unlocked its counter text is empty, where a locked mode shows its
        // plays left.
        Assert.Equal("", Play.Text("counter_90Degrees"));
        Assert.Equal(Values.COLOR_BASIC_WHITE, GameObject.Find("icon_90Degrees").GetComponent<Image>().color);
    }

    [Fact]
    public void ModeButtonsShowTheColourTheyAreGiven()
    {
        GameHost host = Play.Menu();
        PlayerPrefsManager prefs = PlayerPrefsManager.getInstance();
        prefs.AddGamesPlayed("90Degrees");
        host.Run("click btn_play");
        host.Wait(1.5f);
        host.Run("click btn_90");

        // Only 90Degrees had a game played while still locked, so its button alone takes the grey
        // sprite, with the Selected suffix from the click.
        Assert.Equal("classic_orange", GameObject.Find("btn_classic").GetComponent<Image>().sprite.name);
        Assert.Equal("90Degrees_greySelected", GameObject.Find("btn_90").GetComponent<Image>().sprite.name);
        Assert.Equal("TapNHold_blue", GameObject.Find("btn_tapNHold").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void AnAdShownIsReportedAndAProUsersSkippedAdIsNot()
    {
        Play.Menu();
        Find<AdHelper>().ShowAd();
        Assert.Equal(1, Advertisement.shown);
        Assert.Single(Play.Events(), "ShowAd");

        // Once the user is pro, ShowAd neither shows an ad nor reports one, so both counts stay at
        // 1.
        PlayerPrefsManager.getInstance().UnlockPro(false);
        Find<AdHelper>().ShowAd();
        Assert.Equal(1, Advertisement.shown);
        Assert.Single(Play.Events(), "ShowAd");
    }

    [Fact]
    public void SharingByMessagingIsReported()
    {
        Play.Menu();
        string printed = Play.Printed(() => Find<SharingManager>().ShareViaMessagingService());
        Assert.Contains("share via message: Just reached a score of", printed);
        Assert.Contains("SharedViaMessaging", Play.Events());
    }

    [Fact]
    public void NinetyDegreeValuesHoldNoPatternLetterBAndTurnDownOnD()
    {
        GameHost host = Play.Menu();
        host.Wait(2);
        SoundtrackValues values = Find<SoundtrackValues>();
        // The same call is repeated 20 times for each loop, and the check must hold on every draw.
        for (int round = 0; round < 20; round++)
            for (int loop = 0; loop < 8; loop++)
                Assert.DoesNotContain('b', values.GetValues("sparks", loop, 3));
        // Sparks loop 3 opens on a 'd' slot: at difficulty 1 it turns down, one quarter.
        Assert.Matches("^n[23]0", new string(values.GetValues("sparks", 3, 1)));
    }
}
