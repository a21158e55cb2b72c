/*
 * Forwards game events to Unity Analytics as custom events. Each public method sends one event
 * with a fixed name, and some attach a small parameter dictionary built from their arguments. None
 * of the methods read or write the class's fields, so callers such as AdHelper just find the
 * object and call the method matching what happened. Event names are sent exactly as written,
 * spaces and mixed case included, so any report that filters on them must use the same strings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsHelper : MonoBehaviour {
    const int kMaxLogSize = 16382;
    string logText = string.Empty;

    void OnDestroy()
    {
    }

    public void AnalyticsScore(int score, string gamemode)
    {
        // The mode is appended without a separator, so each mode gets its own event: a score of 42
        // in mode "classic" sends "gameOverclassic" with score 42.
        string eventName = "gameOver" + gamemode;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("score", score);

        Analytics.CustomEvent(eventName, parameters);
    }

    public void AnalyticsAdShown()
    {
        Analytics.CustomEvent("ShowAd");
    }

    /// <summary>
    /// One event carries the score reached, the highscore and the mode together, so they can be
    /// compared per use.
    /// </summary>
    public void AnalyticsUseSecondChance(int score, int highscore, string gameMode)
    {
        string eventName = "UseSecondChance";
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters.Add("score", score);
        parameters.Add("highscore", highscore);
        parameters.Add("gameMode", gameMode);

        Analytics.CustomEvent(eventName, parameters);
    }

    public void AnalyticsGamesPlayed(string gamemode)
    {
        string eventName = "RgameOver";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // The value is always 1, so summing gamesPlayed over these events gives the number of
        // games, split by the gameMode parameter.
        parameters.Add("gamesPlayed", 1);
        parameters.Add("gameMode", gamemode);
        Analytics.CustomEvent(eventName, parameters);
    }

    public void AnalyticsLevelUp(int unlockedLevel, int gamesPlayed)
    {
        string eventName = "levelUp";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("unlockedLevel", unlockedLevel);
        parameters.Add("gamesPlayed", gamesPlayed);
        Analytics.CustomEvent(eventName, parameters);

        // Of all the methods here, only this one also writes to the Unity console.
        Debug.Log("Logging a level up event.");
    }

    public void AnalyticsUnlockPro(bool promoCode)
    {
        string eventName = "RunlockPro";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("promoCode", promoCode);
        Analytics.CustomEvent(eventName, parameters);
    }

    public void AnalyticsLeaderboardsRequested()
    {
        Analytics.CustomEvent("LeaderboardsRequested");
    }

    public void AnalyticsFollow(string name)
    {
        string eventName = "FollowButtonClicked";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // The argument goes out as is, so one event name covers every follow button and the name
        // parameter tells them apart.
        parameters.Add("name", name);
        Analytics.CustomEvent(eventName, parameters);
    }

    public void AnalyticsUnlockProButton()
    {
        Analytics.CustomEvent("UnlockProButtonClick");
    }

    /// <summary>
    /// From here on, each method sends a single event with no parameters.
    /// </summary>
    public void AnalyticsSoundMuted()
    {
        Analytics.CustomEvent("Sound Muted");
    }

    public void AnalyticsInfoButton()
    {
        Analytics.CustomEvent("Info button pressed");
    }

    public void AnalyticsGameModeSwitched()
    {
        Analytics.CustomEvent("GameOver GameMode switched");
    }

    public void AnalyticsContinueCanceled()
    {
        Analytics.CustomEvent("Second Chance Canceled");
    }

    public void AnalyticsAdDialogCanceled()
    {
        Analytics.CustomEvent("Ad for 3 games denied");
    }

    public void AnalyticsGamePaused()
    {
        Analytics.CustomEvent("Game Paused");
    }

    public void AnalyticsSignIn()
    {
        Analytics.CustomEvent("Sign-in");
    }

    public void AnalyticsScorePosted()
    {
        Analytics.CustomEvent("Score Uploaded");
    }

    /// <summary>
    /// Local and remote notifications each have two events: one sent when the app was opened from a
    /// notification and one sent when a notification was received.
    /// </summary>
    public void AnalyticsOpenedOnLocalNotification()
    {
        Analytics.CustomEvent("OpenedOnLocalNotification");
    }
    public void AnalyticsOpenedOnRemoteNotification()
    {
        Analytics.CustomEvent("OpenedOnRemoteNotification");
    }

    public void LocalNotificationReceived()
    {
        Analytics.CustomEvent("ReceivedLocalNotification");
    }

    public void RemoteNotificationReceived()
    {
        Analytics.CustomEvent("ReceivedRemoteNotification");
    }

    public void BetaTesterDialogShown()
    {
        Analytics.CustomEvent("Beta Tester Dialog Shown");
    }

    public void SignedUpForBetaTester()
    {
        Analytics.CustomEvent("SignedUpForBetaTester");
    }

    public void SharedViaMessaging()
    {
        Analytics.CustomEvent("SharedViaMessaging");
    }

    public void SharedViaFacebook()
    {
        Analytics.CustomEvent("SharedViaFacebook");
    }

    public void SharedViaTwitter()
    {
        Analytics.CustomEvent("SharedViaTwitter");
    }
    public void SharedViaWhatsApp()
    {
        Analytics.CustomEvent("SharedViaWhatsApp");
    }
    public void SharedViaMail()
    {
        Analytics.CustomEvent("SharedViaMail");
    }

    /// <summary>
    /// This is a separate event, not a total of the per-channel share events above.
    /// </summary>
    public void SharedGeneral()
    {
        Analytics.CustomEvent("SharedGeneral");
    }

    /// <summary>
    /// The method name and the event name differ, so search reports by the event string.
    /// </summary>
    public void UnlockProBySharing()
    {
        Analytics.CustomEvent("UnlockedProBySharing");
    }
}
