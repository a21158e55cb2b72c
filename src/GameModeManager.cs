/*
 * Holds the current mode, the spawn mode, the next mode, the level name and the mixed flag in
 * static fields. Any code can read them without a reference, and the values outlast this object.
 * Start resets all of them to classic defaults. SetLevel turns a menu choice into a mode and a
 * level, then calls SetGameMode. That method passes the mode to the player and, if one exists, the
 * rhythm manager, and starts a transition while a game is running.
 */
using UnityEngine;

public class GameModeManager : MonoBehaviour {

	public static string currentGameMode;
	public static string gameModeSpawn;
	public static string nextGameMode;
	public static string level;
	public static bool mixed;

	// Use this for initialization
	void Start () {
		currentGameMode = "classic";
		gameModeSpawn = "classic";
		nextGameMode = "classic";
		// Start runs for each new instance, so any scene that brings this component resets the
		// shared statics.
		level = "goldTeethEasy";
		mixed = false;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetGameMode(string newGameMode) {
		currentGameMode = newGameMode;

		// "mixed" is not a playable mode: play runs as classic, and the flag makes GetGameMode
		// report "mixed".
		if (newGameMode.Equals("mixed")) {
			currentGameMode = "classic";
			nextGameMode = "classic";
			mixed = true;
		}

		PlayerControl player = FindObjectOfType<PlayerControl> ();
		GameManager gameManager = FindObjectOfType<GameManager> ();
		
		player.SetGameMode (currentGameMode);

		if (gameManager.GameIsRunning) {
			// Gets the original argument, so a "mixed" request plays transition type 3 while the
			// player runs classic.
			gameManager.Transition(newGameMode);
			player.StartTransition();
		}

		RhythmManager rhythmManager = FindObjectOfType<RhythmManager> ();
		if (rhythmManager) {
			rhythmManager.SetGameMode (currentGameMode);

		}
	}

	public void SetSpawnerGameMode (string newGameMode) {
		gameModeSpawn = newGameMode;
	}

	/// <summary>
	/// The mixed parameter hides the static field, so the static is written as
	/// GameModeManager.mixed.
	/// </summary>
	public void SetLevel (int selected, int sceneIndex, bool mixed) {
		string selectedGameMode = Values.IntToGameMode (selected);
		string selectedLevel;
		if (mixed) {
			selectedLevel = "afterglow";
			GameModeManager.mixed = true;
		} else {
			selectedLevel = Values.GameModeToLevel(selectedGameMode);
			GameModeManager.mixed = false;
		}
		string gameMode = mixed ? "classic" : selectedGameMode;
		selectedGameMode = gameMode;
		gameModeSpawn = gameMode;
		level = selectedLevel;

		SetGameMode (selectedGameMode);
		FindObjectOfType<SoundManager> ().SetSoundtrack (level);
		FindObjectOfType<PlayerControl> ().StartGame (sceneIndex);
	}

	public void SetNextGameMode (string nextGameMode) {
		GameModeManager.nextGameMode = nextGameMode;
	}

	public static string GetNextGameMode() {
		
		// Only an empty string is logged; null is returned without a log.
		if(nextGameMode == string.Empty) {
			Debug.LogError("NEXT GAME MODE NOT INITIALIZED!!");
		}
		
		return nextGameMode;
	}

	public void UpdateGameMode(string newGameMode) {
		currentGameMode = newGameMode;
		
	}

	public static string GetGameMode() {
		// This is the mode key used for highscores, games-played counts and leaderboard posts.
		return mixed ? "mixed" : currentGameMode;
	}

	private string GetRandomGameMode() {
		// Random.Range with ints excludes its upper bound, so rand is 1, 2 or 3.
		int rand = Random.Range(1, 3 + 1);
		return Values.IntToGameMode(rand);
	}
        
	private void LogInfos () {
		Debug.Log ("--------------");
		Debug.Log ("TIME: " + Time.time);
		Debug.Log ("CURRENT GAME MODE: " + currentGameMode);
		Debug.Log ("GAME MODE SPAWN: " + gameModeSpawn);
		Debug.Log ("MIXED: " + mixed);
		Debug.Log ("--------------");
	}

}
