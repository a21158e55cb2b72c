/*
 * Runs the game flow and is kept across scene loads. It holds the running and paused flags and the
 * power-up and slow-motion probabilities, and sets Time.timeScale for the two timed power-ups.
 * Other objects are looked up with FindObjectOfType when a method runs, so each must be in the
 * scene at that moment. Go starts player input, rhythm music and ball spawning. GameOver passes
 * the end of a run to the sound, spawner, rhythm, score, sharing, combo, loop and game-services
 * objects, then loads the Game Over scene. Timed effects end through Invoke by method name.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public bool GameIsRunning;
    /// <summary>
    /// One slot shared by SlowMotion and AutoCollect: it saves the scale each of them replaces, and
    /// their Invoke'd reset puts it back.
    /// </summary>
    private float currentTimeScale;

    /// <summary>
    /// StartGame uses it to choose between unpausing and restarting the music; GameOver sets it
    /// back to false.
    /// </summary>
    private bool usedSecondChance;
    public int adsShown;

    public GameObject powerUp;
    public GameObject transitionAnimatorPrefab;
    public GameObject transitionAnimator;

    private string level = string.Empty;

    public float SlowMotionProb { get; private set; }
    public bool AutoCollectActive { get; private set; }
    public bool SlowMotionActive { get; set; }
    public float PowerUpProb { get; private set; }
    public bool Paused { get; set; }

    void Start()
    {
        // Physics steps every 0.001 s of game time, about a thousand fixed updates per game
        // second.
        Time.fixedDeltaTime = 0.001f;
        // Kept across scene loads, so the flags and probabilities set here carry from one scene to
        // the next.
        DontDestroyOnLoad(gameObject);
        PowerUpProb = 0.05f;
        SlowMotionProb = 0.5f;
        Paused = false;

        // Created once here; Transition later reaches its TransitionAnimator component through
        // this reference.
        transitionAnimator = Instantiate(transitionAnimatorPrefab, transform.position, Quaternion.identity);
    }

    public void Go()
    {
        Unpause();
        FindObjectOfType<PlayerControl>().hasStarted = true;
        FindObjectOfType<RhythmManager>().StartMusic();
        FindObjectOfType<RhythmBallSpawner>().StartGame();
    }

    public void StartGame()
    {
        
        GameIsRunning = true;
        SoundManager soundManager = FindObjectOfType<SoundManager>();
        if(usedSecondChance) {
            soundManager.UnPauseMusic();
        } else {
            soundManager.StartMusic();
        }
    }     

    public void GameOver(bool instant, bool afterContinue)
    {
        
        // Delay in seconds before LevelManager loads Game Over; the Invoke'd Reset of Paused comes
        // later, at 1.1 s.
        float timeBeforeChangingScene = 0.66f;
        GameState gameState = GameState.getInstance();
        SoundManager soundManager = FindObjectOfType<SoundManager>();
        ComboManager combo = GetComponent<ComboManager>();
        soundManager.PauseMusic();

        // Read before gameState.GameOver, which saves the highscore from the same score;
        // GameState.reset clears it when the Game scene is loaded.
        int score = gameState.getScore();

        GameIsRunning = false;

        // afterContinue skips only the game-over sound; the swipe sound plays either way.
        if(!afterContinue) soundManager.PlayGameOverSound();
        soundManager.PlaySwipeSound();
        RhythmBallSpawner spawner = FindObjectOfType<RhythmBallSpawner>();
        spawner.GameOver();
        FindObjectOfType<RhythmManager>().GameOver();
        gameState.GameOver();
        FindObjectOfType<SharingManager>().Screenshot();
        soundManager.StopMusic();
        soundManager.SetMusic(false);

        combo.ResetCombo();

        FindObjectOfType<LoopManager>().Reset();

        GameServicesManager gsm = FindObjectOfType<GameServicesManager>();
        
        string gameMode = GameModeManager.GetGameMode();
        // GetGameMode returns "mixed" for mixed runs, so those scores go under that name and not
        // under the current sub-mode.
        gsm.PostScore(gameMode, score);

        PlayerPrefsManager prefs = PlayerPrefsManager.getInstance();
        prefs.SetLatestLevel();
        
        usedSecondChance = false;
        Invoke("Reset", 1.1f);
        // Puts speed back to normal in case a slow-motion or auto-collect effect was still active.
        Time.timeScale = 1f;
        FindObjectOfType<LevelManager>().LoadLevel("Game Over", timeBeforeChangingScene);
    }

    public void SpawnPowerUp()
    {
        PowerUpProb = 0.05f;
        float rand = Random.Range(0f, 1f);
        // A rand of 0.3 spawns at y 6 and 0.7 at y -6, so each side gets about half the spawns.
        Vector3 position = rand <= 0.5 ? new Vector3(0, 6, 0) : new Vector3(0, -6, 0);
        Instantiate(powerUp, position, Quaternion.identity);
    }

    public void SlowMotion(float duration)
    {
        FindObjectOfType<SlowMotionTimer>().StartTimer(duration);

        // Each slow motion lowers SlowMotionProb by 0.2 and each auto collect raises it by 0.2,
        // e.g. 0.5 → 0.3 → 0.5. No bounds are applied here.
        SlowMotionProb -= 0.2f;
        currentTimeScale = Time.timeScale;

        SlowMotionActive = true;
        Time.timeScale = 0.4f;

        // Invoke counts scaled time, so at scale 0.4 a duration of 2 lasts 5 real seconds.
        Invoke("ResetTimeScale", duration);
    }

    public void AutoCollect(float duration)
    {
        SlowMotionProb += 0.2f;
        currentTimeScale = Time.timeScale;

        AutoCollectActive = true;
        Time.timeScale = 4;

        // At scale 4, duration*4 game seconds equals duration real seconds: a duration of 3 waits
        // 12 game seconds, which is 3 real seconds.
        Invoke("ResetAutoCollect", duration*4);
    }

    public void IncreasePowerUpProb()
    {
        PowerUpProb += 0.002f;
    }

    private void Reset()
    {
        Paused = false;
    }

    private void ResetTimeScale()
    {
        Time.timeScale = currentTimeScale;
        SlowMotionActive = false;
    }

    private void ResetAutoCollect()
    {
        Time.timeScale = currentTimeScale;
        AutoCollectActive = false;
    }

    public void Transition(string gamemode)
    {
        // "classic" gives 1, "90Degrees" gives 2, and any other string gives 3.
        int transitionType = gamemode.Equals("classic")
                                ? 1
                                : (gamemode.Equals("90Degrees") ? 2 : 3);
        transitionAnimator.GetComponent<TransitionAnimator>().StartTransition(transitionType);
    }

    public void PauseGame()
    {
        Paused = true;
        FindObjectOfType<RhythmBallSpawner>().PauseGame();
        // Undoes the flag that Go sets.
        FindObjectOfType<PlayerControl>().hasStarted = false;
    }

    public void ResumeGame()
    {
        // Resuming goes through the countdown and rhythm objects. Paused stays true until Unpause
        // runs, which Go calls.
        FindObjectOfType<CountDownTimer>().Continue();
        FindObjectOfType<RhythmManager>().ContinueGame();
    }

    public void Unpause()
    {
        Paused = false;
    }
}
