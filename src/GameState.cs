/*
 * One shared instance, created eagerly and reached through getInstance, holds the current run's
 * score and difficulty level. increaseScore adds the combo multiplier and raises difficulty at
 * mode-specific thresholds. GameOver saves the highscore, then counts the game and unlocks the
 * next level when a non-mixed run reaches 30 points. reset clears score and difficulty when the
 * Game scene is loaded.
 */
using System;
using UnityEngine;

public class GameState {

    public int DifficultyLevel { get; private set; }

    private static readonly GameState INSTANCE = new GameState();

	private int score;
    private bool hasNextLevel;
    public int nextLevel;
    public string nextMode;

    private GameState() {
        DifficultyLevel = 1;
        hasNextLevel = false;
        score = 0;
    }

    public void increaseScore(){
		// Each call adds the current ComboManager multiplier, so a multiplier of 3 adds 3 points.
		int increasement = UnityEngine.Object.FindObjectOfType<ComboManager>().multiplier;
		score += increasement;

        // No branch lowers difficulty. TapNHold steps up above 100, 300 and 500, and other modes
        // above 250, 500 and 1000; e.g. a classic score of 501 gives level 3.
        if(GameModeManager.GetGameMode().Equals("TapNHold")) {
            if(score > 500) {
                DifficultyLevel = 4;
            } else if(score > 300) {
                DifficultyLevel = 3;
            } else if(score > 100) {
                DifficultyLevel = 2;
            }
        } else {
            if(score > 1000) {
                DifficultyLevel = 4;
            } else if(score > 500) {
                DifficultyLevel = 3;
            } else if(score > 250) {
                DifficultyLevel = 2;
            }
        }
        
		ScoreDisplay scoreDisplay = UnityEngine.Object.FindObjectOfType <ScoreDisplay> ();
		if(scoreDisplay != null) {
			scoreDisplay.DisplayScore (score);
		}
    }

    public void increaseGamesPlayed() {
        string gameMode = GameModeManager.GetGameMode();
        bool mixed = GameModeManager.mixed;
        PlayerPrefsManager prefs = PlayerPrefsManager.getInstance();
        
        prefs.SetSessionStats(false, 1);

        if(!mixed) {
            if (score >= 30) {
                int currentLevel = Values.GameModeToInt(gameMode);
                // Unlocks whatever mode Values names for the number after the current one.
                string nextLevel = Values.GameModeToString(currentLevel + 1);
                prefs.UnlockNewLevel(nextLevel);
            }
        }

        prefs.AddGamesPlayed(gameMode);
        // Finds the object named exactly "GameManager" and uses its AnalyticsHelper.
        AnalyticsHelper analyticsHelper = GameObject.Find("GameManager").gameObject.GetComponent<AnalyticsHelper>();
        analyticsHelper.AnalyticsGamesPlayed(gameMode);
    }

	public int getScore(){
		return score;
	}

	public void setHighscore (){
        string gameMode = GameModeManager.GetGameMode();
        PlayerPrefsManager prefs = PlayerPrefsManager.getInstance();
        prefs.SetHighscore (gameMode, score);
        AnalyticsHelper analyticsHelper = GameObject.Find("GameManager").gameObject.GetComponent<AnalyticsHelper>();
        analyticsHelper.AnalyticsScore (score, gameMode);
	}

	public void reset() {
		DifficultyLevel = 1;
		score = 0;

		Debug.Log("GAME STATE RESET");


	}

    public static GameState getInstance() {
        return INSTANCE;
    }

    /// <summary>
    /// The highscore is saved before the games-played count and unlock, and all of them use the
    /// same score.
    /// </summary>
    public void GameOver() {
        setHighscore();
        increaseGamesPlayed();
    }
}
