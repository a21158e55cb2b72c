/*
 * Keeps a single ad object and initializes Unity Ads with a game ID chosen by platform at Start.
 * ShowAd plays an ad unless PlayerPrefsManager reports the pro version, and it reports each ad it
 * plays to analytics and counts it.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdHelper : MonoBehaviour
{
    /// <summary>
    /// While true, ShowAd ignores the pro flag, so ads also play for pro users.
    /// </summary>
    bool test = false;
    public int adsShown = 0;
    public bool hasProVersion = false;

    public string gameModeToReward = "";

    static AdHelper instance;

    // Use this for initialization
    void Start()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        string gameID = string.Empty;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gameID = "YOUR_IOS_GAME_ID";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            gameID = "YOUR_ANDROID_GAME_ID";
        }

        Advertisement.Initialize(gameID);
    }

    public void ShowAd()
    {
        PlayerPrefsManager playerPrefsManager = PlayerPrefsManager.getInstance();
        if (playerPrefsManager.HasProVersion && !test)
        {
            Debug.Log("PRO USER, NO ADS");
        }
        else
        {
            // The AnalyticsHelper is looked up on every call, so one must exist in the scene
            // whenever an ad is actually shown.
            AnalyticsHelper analyticsHelper = FindObjectOfType<AnalyticsHelper>();

            Advertisement.Show();
            analyticsHelper.AnalyticsAdShown();
            adsShown++;
        }
    }

    public void ShowPrivatePolicy()
    {
        Application.OpenURL("https://www.studio.example/apps-private-policy/");
    }
}
