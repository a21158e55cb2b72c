// Stand-in for the Unity player's scene and prefab files: builds in code the objects of the six
// scenes and of the prefabs, with blank placeholder art and silent clips, and wires each button to
// the call that Unity's Button.onClick would make.
using System;
using System.Collections.Generic;
using System.Linq;
using ShapeFX;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Scenes
{
    /// <summary>
    /// The blue player ball starts at y = +1 and the orange one at y = -1, both under "Player".
    /// </summary>
    public const float PlayerBallDistance = 1f;
    /// <summary>
    /// One collider radius is shared by the player balls, rhythm balls, combo items, combo
    /// power-ups and slow-motion power-ups.
    /// </summary>
    public const float BallRadius = 0.55f;

    /// <summary>The call each button object makes when clicked.</summary>
    public readonly Dictionary<GameObject, Action> OnClick = new Dictionary<GameObject, Action>();

    /// <summary>
    /// The prefabs are built once by BuildPrefabs and handed to components when each scene is
    /// built. They are null until Register runs.
    /// </summary>
    GameObject powerUp, transitionAnimator, rhythmBall, comboItem, comboPowerup, particles, explosion;
    GameObject comboText, colorAnimation, lightning;

    /// <summary>
    /// The order of the Add calls fixes the scene indices: 0 LoadingScreen, 1 Splash, 2 Main Menu,
    /// 3 Select Mode, 4 Game, 5 Game Over. GameHost.Screen relies on index 4 being Game.
    /// BuildPrefabs runs first, so the scene builders find the prefab fields set.
    /// </summary>
    public void Register()
    {
        BuildPrefabs();
        Engine.Scenes.Add(new KeyValuePair<string, Action>("LoadingScreen", LoadingScreen));
        Engine.Scenes.Add(new KeyValuePair<string, Action>("Splash", Splash));
        Engine.Scenes.Add(new KeyValuePair<string, Action>("Main Menu", MainMenu));
        Engine.Scenes.Add(new KeyValuePair<string, Action>("Select Mode", SelectMode));
        Engine.Scenes.Add(new KeyValuePair<string, Action>("Game", Game));
        Engine.Scenes.Add(new KeyValuePair<string, Action>("Game Over", GameOver));
    }

    /// <summary>
    /// Every call makes a new Sprite with the given name. That name is what GameHost.Screen prints
    /// in brackets after a button.
    /// </summary>
    static Sprite Art(string name) { return new Sprite(name); }

    static Sprite[] Art(string name, int count)
    {
        // Numbers start at 1: Art("combo", 8) gives combo1 to combo8.
        return Enumerable.Range(1, count).Select(i => Art(name + i)).ToArray();
    }

    /// <summary>
    /// The tag is set when the object is made. It defaults to "Untagged", and a few objects get
    /// tags such as BallSprite, GlowSprite or SoundButton.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name, parent);
        go.tag = tag;
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void Collider(GameObject go, float radius)
    {
        go.AddComponent<CircleCollider2D>().radius = radius;
    }

    static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Every button gets an Image, because GameHost.Screen reads Image.sprite on each listed
    /// button. The lambda captures this Buttons component, so a click runs onClick on it. OnClick
    /// is keyed by GameObject, so entries from scenes already left stay in the dictionary.
    /// </summary>
    Buttons Button(string name, Transform parent, Action<Buttons> onClick)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        Buttons buttons = go.AddComponent<Buttons>();
        OnClick[go] = () => onClick(buttons);
        return buttons;
    }

    /// <summary>
    /// Dialogs start inactive; UIHandler opens and closes them.
    /// </summary>
    GameObject Dialog(string name, Transform parent)
    {
        GameObject dialog = Make(name, parent);
        dialog.SetActive(false);
        return dialog;
    }

    /// <summary>
    /// Every scene gets its own Overlay and UIHandler. The overlay is wired in so that
    /// UIHandler.SetOpen can switch its raycastTarget.
    /// </summary>
    UIHandler UI()
    {
        Image overlay = Make("Overlay").AddComponent<Image>();
        UIHandler ui = Make("UIHandler").AddComponent<UIHandler>();
        ui.overlay = overlay;
        return ui;
    }

    GameObject ParticlesPrefab(string name)
    {
        // Engine.Prefab is handed a builder function rather than a finished object.
        return Engine.Prefab(() =>
        {
            GameObject go = Make(name);
            go.AddComponent<ParticleSystem>();
            go.AddComponent<CollisionParticles>();
            return go;
        });
    }

    void BuildPrefabs()
    {
        // "Particles" is built first because the explosion, power-up and EffectManager slots all
        // reuse this one prefab.
        particles = ParticlesPrefab("Particles");
        explosion = Engine.Prefab(() =>
        {
            GameObject go = Make("Explosion");
            Explosion e = go.AddComponent<Explosion>();
            // Both particle slots of the explosion share the same prefab.
            e.particles1 = particles;
            e.particles2 = particles;
            return go;
        });
        powerUp = Engine.Prefab(() =>
        {
            GameObject go = Make("Powerup");
            go.AddComponent<SpriteRenderer>();
            Powerup p = go.AddComponent<Powerup>();
            p.slowMoSprite = Art("slowMotion");
            p.collisionParticlesOrange = particles;
            Collider(go, BallRadius);
            return go;
        });
        transitionAnimator = Engine.Prefab(() =>
        {
            GameObject go = Make("TransitionAnimator");
            go.AddComponent<Animator>();
            go.AddComponent<TransitionAnimator>();
            return go;
        });
        rhythmBall = Engine.Prefab(() =>
        {
            GameObject go = Make("RhythmBall");
            // The ball's sprite and glow are children tagged BallSprite and GlowSprite.
            Make("Sprite", go.transform, "BallSprite").AddComponent<SpriteRenderer>();
            Make("Glow", go.transform, "GlowSprite").AddComponent<SpriteRenderer>();
            GameObject childParticles = Make("Particles", go.transform);
            childParticles.AddComponent<ParticleSystem>();
            childParticles.AddComponent<ShFX_Variants>();
            RhythmBall ball = go.AddComponent<RhythmBall>();
            ball.ballBlue = Art("ballBlue");
            ball.ballOrange = Art("ballOrange");
            // The particle child carries a ShFX_Variants as well as its ParticleSystem.
            ball.ChildParticleSystem = childParticles;
            Collider(go, BallRadius);
            return go;
        });
        comboItem = Engine.Prefab(() =>
        {
            GameObject go = Make("ComboItem");
            go.AddComponent<SpriteRenderer>().sprite = Art("comboItem");
            go.AddComponent<ComboObstacles>();
            Collider(go, BallRadius);
            return go;
        });
        comboPowerup = Engine.Prefab(() =>
        {
            GameObject go = Make("ComboPowerup");
            go.AddComponent<SpriteRenderer>().sprite = Art("comboPowerup");
            SpriteRenderer multiplicator = Make("Multiplicator", go.transform).AddComponent<SpriteRenderer>();
            GameObject childParticles = Make("Particles", go.transform);
            childParticles.AddComponent<ParticleSystem>();
            ComboPowerup p = go.AddComponent<ComboPowerup>();
            p.multiplicatorSpriteRenderer = multiplicator;
            // There are seven multiplicator sprites, multiplicator1 to multiplicator7, and the
            // ComboText prefab below gets eight, combo1 to combo8.
            p.multiplicatorSprites = Art("multiplicator", 7);
            p.ChildParticleSystem = childParticles;
            Collider(go, BallRadius);
            return go;
        });
        comboText = Engine.Prefab(() =>
        {
            GameObject go = Make("ComboText");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<ComboPopUp>().comboSprites = Art("combo", 8);
            return go;
        });
        colorAnimation = Engine.Prefab(() =>
        {
            GameObject go = Make("ColorAnimation");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<ColorAnimation>();
            return go;
        });
        lightning = Engine.Prefab(() =>
        {
            GameObject go = Make("Lightning");
            go.AddComponent<ParticleSystem>();
            go.AddComponent<LightningEffect>();
            return go;
        });
    }

    void LoadingScreen()
    {
        // The loading scene holds only a slider and its controller.
        Make("Slider").AddComponent<Slider>();
        Make("LoadingScreenController").AddComponent<LoadingScreenController>();
    }

    /// <summary>A loop clip lasts as long as its beats take: beats × 60 / bpm / repeat factor.</summary>
    static AudioClip[] Loops(string name, int[] beats, float bpm, float repeatFactor)
    {
        // Clip names start at 1. For goldTeeth's 64 beats at 120 bpm with factor 2, the length is
        // 64 × 60 / 120 / 2 = 16 s, the same as soundtrack_goldTeeth. Sparks' 64 beats at 128 bpm
        // with factor 4 give 7.5 s.
        return beats.Select((b, i) => new AudioClip(name + (i + 1), b * 60f / bpm / repeatFactor)).ToArray();
    }

    void Splash()
    {
        // Splash (scene 1) is the only scene that builds GameManager and the managers that share
        // its object, such as PlayerPrefsManager, AdHelper, SceneStartManager and
        // CollisionManager. The later scenes call these managers by lookup.
        GameObject gameManagerObject = Make("GameManager");
        GameManager gameManager = gameManagerObject.AddComponent<GameManager>();
        gameManager.powerUp = powerUp;
        gameManager.transitionAnimatorPrefab = transitionAnimator;
        gameManagerObject.AddComponent<ComboManager>();
        gameManagerObject.AddComponent<AnalyticsHelper>();
        gameManagerObject.AddComponent<PlayerPrefsManager>();
        gameManagerObject.AddComponent<GameModeManager>();
        gameManagerObject.AddComponent<AdHelper>();
        gameManagerObject.AddComponent<GameServicesManager>();
        gameManagerObject.AddComponent<GCMManager>();
        gameManagerObject.AddComponent<SharingManager>();
        gameManagerObject.AddComponent<SceneStartManager>();
        gameManagerObject.AddComponent<CollisionManager>();

        Make("LevelManager").AddComponent<LevelManager>();

        GameObject soundObject = Make("SoundManager");
        SoundManager sound = soundObject.AddComponent<SoundManager>();
        // The second AudioClip argument is the length in seconds.
        sound.menuClip = new AudioClip("menu", 60f);
        sound.soundtrack_goldTeeth = new AudioClip("goldTeeth", 16f);
        sound.soundtrack_sparks = new AudioClip("sparks", 15f);
        sound.soundtrack_fashionShopping = new AudioClip("fashionShopping", 7.6f);
        sound.soundtrack_afterglow = new AudioClip("afterglow", 7.5f);
        sound.buttonClick = new AudioClip("buttonClick", 0.2f);
        sound.collision = new AudioClip("collision", 0.2f);
        sound.autoCollectPowerUp = new AudioClip("autoCollect", 0.5f);
        sound.slowMoPowerUp = new AudioClip("slowMotion", 0.5f);
        sound.rotate = new AudioClip("rotate", 0.2f);
        sound.gameOver = new AudioClip("gameOver", 1f);
        sound.swipe = new AudioClip("swipe", 0.3f);
        sound.countdown = new AudioClip("countdown", 0.3f);
        sound.start = new AudioClip("start", 0.3f);
        LoopManager loops = soundObject.AddComponent<LoopManager>();
        // Each array gives one clip per entry. For example, fashionShopping's 32 beats at 126 bpm
        // with factor 2 give about 7.62 s, and afterglow's 32 beats at 128 bpm give 7.5 s.
        loops.GoldTeethAudioClips = Loops("goldTeeth", new[] { 64, 64, 64, 64, 64 }, 120, 2);
        loops.SparksAudioClips = Loops("sparks", new[] { 128, 64, 64, 128, 128, 128, 128, 128, 128, 128 }, 128, 4);
        loops.FashionShoppingAudioClips = Loops("fashionShopping", Enumerable.Repeat(32, 8).ToArray(), 126, 2);
        loops.AfterglowAudioClips = Loops("afterglow", Enumerable.Repeat(32, 12).ToArray(), 128, 2);
        soundObject.AddComponent<SoundtrackValues>();

        GameObject player = Make("Player");
        player.AddComponent<PlayerControl>();
        foreach (string color in new[] { "blue", "orange" })
        {
            // Blue starts above the centre and orange below it.
            float y = color == "blue" ? PlayerBallDistance : -PlayerBallDistance;
            string capital = color == "blue" ? "Blue" : "Orange";
            // The names ballBlue and ballOrange are what GameHost.Screen looks up. The tags are
            // BlueBall and OrangeBall.
            GameObject ball = Make("ball" + capital, player.transform, capital + "Ball");
            ball.transform.position = new Vector3(0f, y);
            ball.AddComponent<PlayerBall>().color = color;
            ball.AddComponent<SpriteRenderer>().sprite = Art("player" + capital);
            Collider(ball, BallRadius);
            ball.AddComponent<Rigidbody2D>();

            // Each particle object is made at the root, not under Player, at the same starting
            // height as its ball. It is tagged with its own name and carries DontDestroyOnLoad.
            GameObject playerParticles = Make("PlayerParticles" + capital, null, "PlayerParticles" + capital);
            playerParticles.transform.position = new Vector3(0f, y);
            playerParticles.AddComponent<ParticleSystem>();
            playerParticles.AddComponent<DontDestroyOnLoad>();
        }

        Make("Main Camera").AddComponent<MainCamera>();
        GameObject background = Make("Background");
        // The background mesh gets three blank materials.
        background.AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material(), new Material() };
        background.AddComponent<BackgroundAnimation>();
        // Splash's UIHandler has no dialogs, so every one of its dialog fields stays null.
        UI();
    }

    void MainMenu()
    {
        UIHandler ui = UI();
        ui.infoDialog = Dialog("dialog_info", ui.transform);
        // Both Main Menu dialogs get a button named btn_return, and each of them calls Return(1).
        Button("btn_return", ui.infoDialog.transform, b => b.Return(1));

        ui.removeAdsDialog = Dialog("dialog_removeAds", ui.transform);
        Label("inserted_text", ui.removeAdsDialog.transform);
        Label("txt_link_valid", ui.removeAdsDialog.transform);
        // sprite1 and sprite2 are the button's two looks, unlockPro and proUnlocked.
        Buttons unlockPro = Button("btn_unlockPro", ui.removeAdsDialog.transform, b => b.ApplyCode());
        unlockPro.sprite1 = Art("unlockPro");
        unlockPro.sprite2 = Art("proUnlocked");
        Button("btn_return", ui.removeAdsDialog.transform, b => b.Return(1));

        ui.leaderboardsDialog = Dialog("dialog_leaderboards", ui.transform);
        foreach (string mode in new[] { "classic", "90Degrees", "TapNHold", "mixed" })
        {
            // The leaderboard mode strings are the same as the Modes array used by the mode
            // buttons.
            Button("btn_leaderboard_" + mode, ui.leaderboardsDialog.transform, b => b.ShowLeaderboard()).gameMode = mode;
        }
        Button("btn_close", ui.leaderboardsDialog.transform, b => b.CloseLeaderBoardDialog());

        ui.gdprDialog = Dialog("dialog_gdpr", ui.transform);
        // These two buttons call PlayerPrefsManager directly, found in the loaded scenes, and shut
        // the dialog with SetActive. They do not go through a Buttons method.
        Button("btn_gdprYes", ui.gdprDialog.transform, b => { Find<PlayerPrefsManager>().SetGdprConsent(true); ui.gdprDialog.SetActive(false); });
        Button("btn_gdprNo", ui.gdprDialog.transform, b => { Find<PlayerPrefsManager>().SetGdprConsent(false); ui.gdprDialog.SetActive(false); });

        Button("btn_play", null, b => b.MainMenuPlay());
        Buttons sound = Button("btn_sound", null, b => b.toggleMusic());
        // The tag goes on the button's GameObject, through the component.
        sound.tag = "SoundButton";
        sound.sprite1 = Art("soundOn");
        sound.sprite2 = Art("soundOff");
        Button("btn_info", null, b => b.Info());
        Button("btn_removeAds", null, b => b.RemoveAds());
        Button("btn_leaderboards", null, b => b.ShowLeaderBoardDialog());
        Button("btn_follow1", null, b => b.Follow(1));
        Button("btn_follow2", null, b => b.Follow(2));
        Button("btn_galbetec", null, b => b.galbetec());
        Button("btn_privacy", null, b => Find<AdHelper>().ShowPrivatePolicy());
        Button("btn_quit", null, b => Find<LevelManager>().QuitRequest());
    }

    /// <summary>
    /// ModeButtons and Modes are parallel: index i pairs a button name with its mode, and that
    /// button calls Select(i + 1), so the values run from 1 to 4.
    /// </summary>
    static readonly string[] ModeButtons = { "btn_classic", "btn_90", "btn_tapNHold", "btn_mixed" };
    static readonly string[] Modes = { "classic", "90Degrees", "TapNHold", "mixed" };

    /// <summary>The four mode buttons, their counters and icons, and the controller they call.</summary>
    void ModeSelection()
    {
        // The lambdas capture the variable, not its value, so they read the controller only when
        // clicked. By then the assignment after the loop has set it.
        ModeSelectController controller = null;
        for (int i = 0; i < 4; i++)
        {
            // A copy is needed for each pass. The lambdas would otherwise share the for variable
            // i, so every button would read 4 and select 5.
            int selected = i + 1;
            Buttons button = Button(ModeButtons[i], null, b => controller.Select(selected));
            button.gameMode = Modes[i];
            ModeSelectButton look = button.gameObject.AddComponent<ModeSelectButton>();
            look.blue = Art(Modes[i] + "_blue");
            look.blueSelected = Art(Modes[i] + "_blueSelected");
            look.orange = Art(Modes[i] + "_orange");
            look.orangeSelected = Art(Modes[i] + "_orangeSelected");
            look.grey = Art(Modes[i] + "_grey");
            look.greySelected = Art(Modes[i] + "_greySelected");

            // The counter is a child of its button. Its Text sits on the counter object itself,
            // and its icon Image is on a child of the counter.
            GameObject counterObject = Make("counter_" + Modes[i], button.transform);
            GameModeCounter counter = counterObject.AddComponent<GameModeCounter>();
            counter.gameMode = Modes[i];
            counter.ValueText = counterObject.AddComponent<Text>();
            counter.ValueIcon = Make("icon_" + Modes[i], counterObject.transform).AddComponent<Image>();
        }
        // Six plain Images are named for the mode icons; no script is added to them.
        foreach (string icon in new[] { "classic_classic", "90_90", "tapNHold_tapNHold", "mixed_classic", "mixed_90", "mixed_tapNHold" })
        {
            Make(icon).AddComponent<Image>();
        }
        // After the buttons, so that its Start sets their sprites after theirs.
        controller = Make("ModeSelectController").AddComponent<ModeSelectController>();
    }

    void SelectMode()
    {
        UIHandler ui = UI();
        ui.selectionTutorial = Dialog("tutorial_selection", ui.transform);
        Button("btn_continue", ui.selectionTutorial.transform, b => b.Continue(1));
        ui.adDialog = Dialog("dialog_ad", ui.transform);
        Button("btn_noThanks", ui.adDialog.transform, b => b.NoThanks());
        ModeSelection();
        // In Select Mode, btn_play calls Retry.
        Button("btn_play", null, b => b.Retry());
        Button("btn_return", null, b => b.Return(2));
    }

    void Game()
    {
        UIHandler ui = UI();
        ui.ingameTutorial = Dialog("tutorial_ingame", ui.transform);
        Button("btn_continue", ui.ingameTutorial.transform, b => b.Continue(2));

        Make("RhythmManager").AddComponent<RhythmManager>();
        // The spawner's powerUp slot gets the combo power-up prefab. The slow-motion power-up
        // prefab goes to GameManager.powerUp instead.
        RhythmBallSpawner spawner = Make("RhythmBallSpawner").AddComponent<RhythmBallSpawner>();
        spawner.ball = rhythmBall;
        spawner.comboItem = comboItem;
        spawner.powerUp = comboPowerup;

        EffectManager effects = Make("EffectManager").AddComponent<EffectManager>();
        // The chained assignments give every particle slot the same "Particles" prefab.
        effects.comboParticlesBlue = effects.comboParticlesOrange = effects.comboParticlesWrong = particles;
        effects.SuperComboParticlesBlue = effects.SuperComboParticlesOrange = particles;
        effects.collisionParticlesBlue = effects.collisionParticlesOrange = particles;
        effects.collisionParticlesBlue_2 = effects.collisionParticlesOrange_2 = particles;
        effects.superParticlesBlue = effects.superParticlesOrange = particles;
        effects.explosionParticles = explosion;
        effects.ComboText = comboText;
        // radialExplosion and ComboEffect1 share the ColorAnimation prefab; ComboEffect2 gets
        // Lightning.
        effects.radialExplosion = effects.ComboEffect1 = colorAnimation;
        effects.ComboEffect2 = lightning;

        Label("TapToStart", null);
        // The Text is added before CountDownTimer, and the same pattern holds for Score,
        // ProgressBar and SlowMotionTimer with their Text or Image.
        Make("CountDown").AddComponent<Text>().gameObject.AddComponent<CountDownTimer>();
        Make("Score").AddComponent<Text>().gameObject.AddComponent<ScoreDisplay>();
        Make("ProgressBar").AddComponent<Image>().gameObject.AddComponent<ProgressBar>();
        Make("Center").AddComponent<Image>();
        Make("SlowMotionTimer").AddComponent<Image>().gameObject.AddComponent<SlowMotionTimer>();
        // Pause toggles between the pause and resume sprites.
        Buttons pause = Button("btn_pause", null, b => b.Pause());
        pause.sprite1 = Art("pause");
        pause.sprite2 = Art("resume");
    }

    void GameOver()
    {
        UIHandler ui = UI();
        ui.shareDialog = Dialog("dialog_share", ui.transform);
        foreach (string platform in new[] { "messaging", "email", "facebook", "whatsapp", "twitter" })
        {
            // A foreach variable is new on each pass, so every share button passes its own
            // platform name.
            Button("btn_share_" + platform, ui.shareDialog.transform, b => b.Share(platform));
        }
        ui.removeAdsPopup = Dialog("popup_removeAds", ui.transform);
        Button("btn_close", ui.removeAdsPopup.transform, b => b.CloseRemoveAdsPopup());
        ui.betaTesterSignupPopup = Dialog("popup_betaTester", ui.transform);
        Button("btn_signUp", ui.betaTesterSignupPopup.transform, b => b.SignUpBetaTester());
        // This scene has two objects named btn_close, so a click by name reaches whichever one
        // GameObject.Find returns.
        Button("btn_close", ui.betaTesterSignupPopup.transform, b => b.CloseBetaTesterPopup());

        // The result Text and its GameOverDisplay share one object. The high score and games
        // played are shown on two separate labels.
        GameOverDisplay display = Make("Result").AddComponent<Text>().gameObject.AddComponent<GameOverDisplay>();
        display.highscoreText = Label("Highscore", null);
        display.gamesPlayedText = Label("GamesPlayed", null);
        Make("ButtonLabel").AddComponent<Text>().gameObject.AddComponent<ButtonLabel>();
        Make("ContinueText").AddComponent<Text>().gameObject.AddComponent<ContinueText>();

        // Game Over builds its own mode buttons and controller through the same ModeSelection as
        // Select Mode.
        ModeSelection();
        Button("btn_retry", null, b => b.Retry());
        Button("btn_home", null, b => b.home());
        Button("btn_share", null, b => b.ShowSharePanel());
    }
}
