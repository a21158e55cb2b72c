/*
 * Connects the game to the native plugin's game services. Sign-in is tried when scene index 1
 * loads, and showing a leaderboard or posting a score maps a mode name to a leaderboard ID.
 * PostScore sends the stored highscore instead of the new score whenever that highscore is above
 * the last uploaded value. It records what was sent only after the service reports success.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;


public class GameServicesManager : MonoBehaviour {

    private void Initialize() {
        
        // Nothing happens when the service is unavailable or the user is already signed in; the
        // sign-in result arrives later in the callback.
        bool serviceFlag = NPBinding.GameServices.IsAvailable();
        if (serviceFlag) {
            //Used to ensure that user is signed in
            if(!NPBinding.GameServices.LocalUser.IsAuthenticated) {
                NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) => {
                    if (_success)
                    {
                        Debug.Log("Sign-In Successfully");
                        Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser.ToString());
                        FindObjectOfType<AnalyticsHelper>().AnalyticsSignIn();
                    }
                    else
                        Debug.Log("Sign-In Failed with error " + _error);
                });
            } else {
                Debug.Log("User is already authenticated");
            }

        }
    }

    public void ShowLeaderboard(string gameMode) {
        // An unknown mode becomes "invalid", and that ID is still passed to the plugin.
        string leaderboardID = gameMode.Equals("classic")
            ? "highscore_classic"
            : gameMode.Equals("90Degrees")
                ? "highscore_90"
                : gameMode.Equals("TapNHold")
                    ? "highscore_tapAndHold"
                    : gameMode.Equals("mixed")
                        ? "highscore_mixed"
                        : "invalid";

        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(leaderboardID, eLeaderboardTimeScope.ALL_TIME,
            (string _error) => {
                Debug.Log("Leaderboard view dismissed.");
                Debug.Log(string.Format("Error= {0}.", _error));
            });
    }

    /// <summary>
    /// level is the build index of the loaded scene, so sign-in is tried on each load of index 1.
    /// </summary>
    private void OnLevelWasLoaded(int level) {
        if (level == 1) { 
            Initialize();
        }
    }
        
    public void PostScore(string gameMode, int score) {

        int scoreToUpload = score;

        PlayerPrefsManager prefs = PlayerPrefsManager.getInstance();

        // Example: score 40, highscore 120 and uploaded 90 send 120; with uploaded at 120 instead,
        // the new 40 is sent.
        if(prefs.GetHighscore(gameMode) > prefs.GetUploadedScore(gameMode)) {
            scoreToUpload = prefs.GetHighscore(gameMode);
        }

        // Unlike ShowLeaderboard, any unmatched mode goes to highscore_mixed.
        string leaderboardID = gameMode.Equals("classic") 
            ? "highscore_classic"
            : gameMode.Equals("90Degrees") 
                ? "highscore_90"
                : gameMode.Equals("TapNHold")
                    ? "highscore_tapAndHold"
                    : "highscore_mixed";

        NPBinding.GameServices.ReportScoreWithGlobalID(leaderboardID, scoreToUpload,
            (bool _success, string _error) => {
                if (_success) {
                    // Logs the run's score even when the stored highscore was the value sent.
                    Debug.Log(string.Format("New score= {0}.", score));
                    prefs.SetUploadedScore(gameMode, scoreToUpload);
                    FindObjectOfType<AnalyticsHelper>().AnalyticsScorePosted();
                }
            });
    }
}
