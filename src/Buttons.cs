/*
 * Holds the handlers that menu and in-game buttons call, and each button sets its own gameMode and
 * three sprites in the scene. Start picks the first sprite from the button's tag, its game mode or
 * its object name. Most handlers play a button sound and then pass the request to scene-wide
 * services found with FindObjectOfType, such as the level manager, UI handler, analytics and
 * player prefs. Handlers that use soundManager, levelManager or image rely on Start having run
 * first, because those fields are only filled there. Sound state is kept in PlayerPrefs under
 * "sound" and shared by every instance through the static SoundEnabled property.
 */
using UnityEngine;
using UnityEngine.UI;

public class Buttons : MonoBehaviour
{
    LevelManager levelManager;
    SoundManager soundManager;
    Image image;

    public string gameMode;

    int level;
    bool isPaused;
    bool test = true;

    public Sprite sprite1;
    public Sprite sprite2;
    public Sprite sprite3;

    /// <summary>
    /// Reads as enabled when the key is absent, so a fresh install starts with sound on. Once the
    /// key exists, only the exact string "on" counts as enabled.
    /// </summary>
    public static bool SoundEnabled
    {
        get
        {
            return PlayerPrefs.HasKey("sound") ?
                PlayerPrefs.GetString("sound").Equals("on") : true;
        }
        set
        {
            PlayerPrefs.SetString("sound", value ? "on" : "off");
        }
    }

    void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
        soundManager = FindObjectOfType<SoundManager>();
        image = GetComponent<Image>();
        // Default sprite. The checks below can override it in order, and a later match wins over
        // an earlier one.
        image.sprite = sprite1;
        if (tag.Equals("SoundButton"))
        {
            // On the sound toggle, sprite1 means sound on and sprite2 means muted, matching
            // toggleMusic.
            image.sprite = SoundEnabled ? sprite1 : sprite2;
        }

        if (Values.GameModeIsValid(gameMode))
        {
            image.sprite = sprite1;
        }

        // The pro-unlock button switches to sprite2 once the prefs manager reports the pro version
        // is owned.
        if (gameObject.name.Equals("btn_unlockPro"))
        {
            PlayerPrefsManager ppm = FindObjectOfType<PlayerPrefsManager>();
            if (ppm.HasProVersion)
            {
                image.sprite = sprite2;
            }
            else
            {
                image.sprite = sprite1;
            }
        }
    }

    public void toggleMusic()
    {
        // The stored flag is flipped first, so the branch below acts on the new state. Only muting
        // reports an analytics event.
        SoundEnabled = !SoundEnabled;
        if (!SoundEnabled)
        {
            soundManager.Mute();

            FindObjectOfType<AnalyticsHelper>().AnalyticsSoundMuted();
        }
        else
        {
            soundManager.UnMute();
        }

        image.sprite = SoundEnabled ? sprite1 : sprite2;
    }

    public void MainMenuPlay()
    {
        /**
         * Mainmenu Play Button
         */
        soundManager.PlayButtonSound();
        soundManager.PlaySwipeSound();
        // Plays both sounds before leaving, then loads the mode selection scene, passing 1f as
        // LoadLevel's second argument.
        levelManager.LoadLevel("Select Mode", 1f);
    }

    public void Retry()
    {
        // Reuses the index the mode-select controller last stored, so a ModeSelectController must
        // be present in the current scene.
        int selected = FindObjectOfType<ModeSelectController>().currentSelected;
        LoadGame(selected);
    }

    public void home()
    {
        soundManager.PlayButtonSound();
        soundManager.PlaySwipeSound();
        // Resets the player control before the main menu is loaded.
        FindObjectOfType<PlayerControl>().Reset();
        levelManager.LoadLevel("Main Menu", 1f);
    }

    public void galbetec()
    {
        soundManager.PlayButtonSound();
        Application.OpenURL("https://www.instagram.com/branetra_/?hl=de");
    }

    /// <summary>
    /// Index 4 is passed on as the tutorial flag. The current scene's build index is passed to the
    /// mode manager along with the selection.
    /// </summary>
    public void LoadGame(int selected)
    {
        bool tutorial = false;
        if(selected == 4)
        {
            tutorial = true;
        }

        // Application.loadedLevel is the build index of the scene that is currently loaded.
        int scene = Application.loadedLevel;

        if (IsPlayable(selected))
        {
            FindObjectOfType<GameModeManager>().SetLevel(selected, scene, tutorial);
            soundManager.PlayButtonSound();
            soundManager.PlaySwipeSound();
            levelManager.LoadLevel("Game", 1f);
            return;
        }
        else if (scene == 2)
        {
            UIHandler ui = FindObjectOfType<UIHandler>();
            ui.ShowAdDialog();
            AdHelper ah = FindObjectOfType<AdHelper>();
            ah.gameModeToReward = gameMode;
            
        }
        
    }

    public void Pause()
    {
        GameManager gm = FindObjectOfType<GameManager>();
        SoundManager sm = FindObjectOfType<SoundManager>();

        // Pausing sets Time.timeScale to 0, pauses music, logs analytics and stops camera shake;
        // resuming restores scale 1 and the music. isPaused flips only after this branch and is
        // then copied to GameManager.Paused, which the ball spawner checks before each spawn.
        if (isPaused)
        {
            Time.timeScale = 1;
            image.sprite = sprite1;

            sm.UnPauseMusic();
        }
        else
        {
            Time.timeScale = 0;
            image.sprite = sprite2;

            sm.PauseMusic();

            FindObjectOfType<AnalyticsHelper>().AnalyticsGamePaused();
            FindObjectOfType<MainCamera>().StopShaking();

        }

        isPaused = !isPaused;
        gm.Paused = isPaused;
        sm.PlayButtonSound();

    }

    public void Info()
    {
        FindObjectOfType<AnalyticsHelper>().AnalyticsInfoButton();
        soundManager.PlayButtonSound();
        UIHandler ui = FindObjectOfType<UIHandler>();
        ui.ShowInfo();
    }

    public void RemoveAds()
    {
        soundManager.PlayButtonSound();
        FindObjectOfType<UIHandler>().ShowRemoveAdsDialog();
    }

    public void ApplyCode()
    {
        // Reads whatever text the object named inserted_text currently holds and hands it to the
        // prefs manager for checking. The result is not used here.
        string code = GameObject.Find("inserted_text").GetComponent<Text>().text;
        PlayerPrefsManager ppm = PlayerPrefsManager.getInstance();
        ppm.ValidateCode(code);
        soundManager.PlayButtonSound();
    }

    public void Follow(int button)
    {
        AnalyticsHelper ah = FindObjectOfType<AnalyticsHelper>();
        // A value of 1 or 2 selects one of two external profile pages, and each is logged to
        // analytics before the page opens. Any other value only plays the button sound.
        if (button ==1)
        {
            ah.AnalyticsFollow("Branetra");
            Application.OpenURL("https://www.instagram.com/branetra_/?hl=de");
        }
        else if (button == 2)
        {
            ah.AnalyticsFollow("TalroTia");
            Application.OpenURL("https://www.instagram.com/talrotiar/?hl=de");
        }
        soundManager.PlayButtonSound();
    }

    public void Return(int scene)
    {
        UIHandler ui = FindObjectOfType<UIHandler>();
        // Scene 2 returns to the main menu. Scene 1 closes one open dialog, with info taking
        // priority over remove-ads, and logs an error when neither is open. Any other value only
        // plays the sound.
        if(scene == 2)
        {
            levelManager.LoadLevel("Main Menu", 1f);
            soundManager.PlaySwipeSound();
        }
        else if(scene == 1)
        { 
            if (ui.infoDialogOpened)
            {
                ui.HideInfo();
            }
            else if (ui.removeAdsDialogOpened)
            {
                ui.HideRemoveAdsDialog();
            }
            else
            {
                Debug.LogError("NO DIALOG TO CLOSE!!!");
            }
        }
        soundManager.PlayButtonSound();
    }

    public void Continue(int tutorialState)
    {
        UIHandler ui = FindObjectOfType<UIHandler>();
        // 1 hides the mode-selection tutorial and 2 hides the in-game tutorial; other values do
        // nothing.
        if (tutorialState == 1)
        {
            ui.HideSelectionTutorial();
            
        }
        else if(tutorialState == 2)
        {
            ui.HideIngameTutorial();
        }
    }

    public void NoThanks()
    {
        UIHandler ui = FindObjectOfType<UIHandler>();
        ui.HideAdDialog();
        FindObjectOfType<AnalyticsHelper>().AnalyticsAdDialogCanceled();
    }

    public void ReloadCounter()
    {
        bool unlocked = true;
        int currentMode = 1;

        PlayerPrefsManager pref = PlayerPrefsManager.getInstance();

        // The first of modes 1 to 3 with no games played becomes the current mode, and mode 1 is
        // kept when every one has games. For example, if modes 1 and 2 have games and mode 3 has
        // none, mode 3 is current, and this button shows sprite2 only if its own gameMode maps to
        // 3.
        for (int i = 1; i < 4; i++)
        {
            string mode = Values.GameModeToString(i);
            if (pref.GetGamesPlayed(mode) == 0)
            {
                currentMode = i;
                break;
            }
        }
        bool isCurrent = Values.GameModeToInt(gameMode) == currentMode;

        if (unlocked)
        {
            if (isCurrent)
            {
                image.sprite = sprite2;
            }
            else
            {
                image.sprite = sprite1;
            }

        }
        else
        {
            image.sprite = sprite3;
        }

        // GetComponentInChildren also searches this object itself. The counter receives the stored
        // playable counter for this button's mode.
        GameModeCounter gmc = GetComponentInChildren<GameModeCounter>();
        int counter = pref.GetPlayableCounter(gameMode);
        gmc. SetValue(counter);
    }

    public void ShowLeaderboard()
    {
        FindObjectOfType<GameServicesManager>().ShowLeaderboard(gameMode);
        FindObjectOfType<AnalyticsHelper>().AnalyticsLeaderboardsRequested();
    }

    public void ShowLeaderBoardDialog()
    {
        FindObjectOfType<UIHandler>().ShowLeaderboardsDialog();
    }

    public void CloseLeaderBoardDialog()
    {
        FindObjectOfType<UIHandler>().HideLeadeboardsDialog();
    }

    public void ShowSharePanel()
    {
        FindObjectOfType<UIHandler>().ShowShareDialog();
    }

    public void Share(string platform)
    {
        SharingManager sm = FindObjectOfType<SharingManager>();

        // The platform string comes from the button and must match one of these exact lowercase
        // names; any other name only logs an error.
        switch (platform)
        {
            case "messaging":
                sm.ShareViaMessagingService();
                break;
            case "email":
                sm.ShareViaMail();
                break;
            case "facebook":
                sm.ShareViaFacebook();
                break;
            case "whatsapp":
                sm.ShareViaWhatsapp();
                break;
            case "twitter":
                sm.ShareViaTwitter();
                break;
            default:
                Debug.LogError("INVALID PLATFORM NAME");
                break;
        }
    }

    public void SignUpBetaTester()
    {
        Application.OpenURL("https://signup.example/beta-tester");
        // The prefs manager's flag is set straight after the sign-up page is requested, without
        // any confirmation that the sign-up happened.
        PlayerPrefsManager.getInstance().hasSignedUpForBetaTester = true;
        FindObjectOfType<AnalyticsHelper>().SignedUpForBetaTester();
    }

    public void CloseRemoveAdsPopup()
    {
        FindObjectOfType<UIHandler>().HideRemoveAdsPopup();
    }

    public void CloseBetaTesterPopup()
    {
        FindObjectOfType<UIHandler>().HideBetaTesterSignupPopup();
    }

    /// <summary>
    /// Maps selections 1 to 4 to track names. Any other value logs an error and falls back to the
    /// first track.
    /// </summary>
    string GetSelectedLevel(int selected)
    {
        string level;

        if (selected == 1)
        {
            level = "goldTeethEasy";
        }
        else if (selected == 2)
        {
            level = "sparks";
        }
        else if (selected == 3)
        {
            level = "fashionShopping";
        }
        else if (selected == 4)
        {
            level = "afterglow";
        }
        else
        {
            Debug.LogError("INVALID LEVEL!");
            level = "goldTeethEasy";
        }

        return level;
    }

    bool IsPlayable(int selected)
    {
        return true;
    }

    void SetSprite()
    {
        PlayerPrefsManager ppm = PlayerPrefsManager.getInstance();

        bool unlocked;

        // A mode counts as unlocked when the prefs say so or when its playable counter is
        // non-zero. Unlocked modes show sprite2 if they match latestLevel and sprite1 otherwise;
        // locked modes show sprite3.
        if (ppm.GetUnlockedLevel(gameMode))
        {
            unlocked = true;
        }
        else
        {
            unlocked = (ppm.GetPlayableCounter(gameMode) != 0);
        }

        int currentMode = ppm.latestLevel;
        bool isCurrent = Values.GameModeToInt(gameMode) == currentMode;
        if (unlocked)
        {
            if (isCurrent)
            {
                image.sprite = sprite2;
            }
            else
            {
                image.sprite = sprite1;
            }

        }
        else
        {
            image.sprite = sprite3;
        }

    }
}
