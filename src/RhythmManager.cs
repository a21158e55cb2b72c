using UnityEngine;

/// <summary>
/// Steps through the current loop's beat symbols on a timer and turns each into a spawn, a state
/// change or a mode switch.
/// </summary>
public class RhythmManager : MonoBehaviour
{

	private SoundManager soundManager;
	bool gameModeSet = true;
    string nextGameMode = string.Empty;

	// current queue of beats represented as symbols
	private char[] values;
	// index of current beat
	public int currentBeat;
	// index of beat from which the music should continue
	public int beatContinue;
	// whether the first index has already been read (necessary for InGame continue)
	bool firstIndexRead;
	// either the currently spawned ball is the first or the second
	int doubleCount;
	
	private bool superBeat;
	private string side;
	private string color;
	// current gamemode has to be reset with every continue
	private string gameMode;
	// current level which is played
	private string currentLevel;
	// angle of currently spawned beat (for 90Degrees)
	private int angle;
	private enum Direction { left, right };
    Direction direction = Direction.right;


	public int bpm = 120;

	void Start()
	{
		soundManager = FindObjectOfType<SoundManager>();
		soundManager.SetMusic(true);
		side = "up";
		color = "blue";
		gameMode = GameModeManager.currentGameMode;
		SetLevel(GameModeManager.level);
	}

    void Beat()
    {	
		// get all required values and increase counter for next beat
		string currentGameMode = GameModeManager.currentGameMode;
		string gameModeSpawn = GameModeManager.gameModeSpawn;
        // The symbol is read before advancing, so the last symbol of a loop is still handled after
        // the next loop's values are loaded.
        char val = values[currentBeat];
		if(currentBeat < values.Length - 1) {
  			currentBeat++;
  		} else {
  			// Loading the next loop here replaces values, which OnCollect indexes by position.
  			SetNextValues();
  			currentBeat = 0;
  		}

		// check for settings
		int num;
		// Letters are control symbols; digits are spawn or turn values. Control symbols that
		// change state call Beat again at once so they take no beat of their own.
		if(!int.TryParse(val.ToString(), out num)) {
			GameModeManager gmManager = FindObjectOfType<GameModeManager>();
			if (val == 'x' || val == 'y' || val == 'z') // Setting the main game mode
			{
                nextGameMode = val == 'x' ? "classic" :
                    val == 'y' ? "90Degrees" : "TapNHold";

                // Cleared until a ball is actually spawned, so the pending mode is attached to the
                // next spawned ball via nextToSpawn.
                gameModeSet = false;
                FindObjectOfType<GameModeManager>().SetNextGameMode(nextGameMode);
                Beat();
			} 
			else if (val == 'X' || val == 'Y' || val == 'Z') // Setting the spawner gamemode
			{
				string gm = val == 'X' ? "classic" :
								val == 'Y' ? "90Degrees" : "TapNHold";
				gmManager.SetSpawnerGameMode(gm);
				Beat();
			}
			// end of level
			else if (val == 'e') {
				Debug.Log("END OF LEVEL REACHED");
				// Execution continues after game over in the same call; 'e' matches no branch
				// below, so nothing else is spawned.
				FindObjectOfType<GameManager>().GameOver(true, false);
			}
		}

		
		// Empty when no switch is pending or the mode is already active.
		string nextToSpawn = currentGameMode.Equals(nextGameMode) || gameModeSet ? string.Empty : nextGameMode;
		

		// classic and 90Degrees
		if(gameModeSpawn.Equals("classic") || gameModeSpawn.Equals("90Degrees")) {
			if(gameModeSpawn.Equals("classic") && side != "up" && side != "down")
				side = "up";
			
			if(!int.TryParse(val.ToString(), out num)) {
			// setting is not a number -> must be mode, color or superBeat
				// super beat
				if (val == 's') {
					superBeat = true;
					Beat();
				} 
				// random side
				else if(val == 'r') {
					side = getRandomSide();
					Beat();
				}
				// next side
				else if(val == 'n') {
					side = getNextSide();
					Beat();
				}
				// color ( switch color )
				else if(val == 'c') {
					color = color.Equals("blue") ? "orange" : "blue";
					Beat();
				}
			}
			// value to spawn
			else if (num != 0) {
				// 1 = spawn new normal ball
				if (num == 1)
				{
					SpawnBall(superBeat, nextToSpawn);
				} 
				
				// 8 = combo powerup
				else if(num == 8) {
					SpawnComboItem(side, color);
				}
				// 4 = switch color and spawn ball
				else if(num == 4) {
					color = color.Equals("blue") ? "orange" : "blue";
					SpawnBall(side, color, superBeat, nextToSpawn);
				}
				else {	
					string ball_color = Values.IntToColor(num);		// get color
					SpawnBall(side, ball_color, superBeat, nextToSpawn);
					color = ball_color;		// save color if changed to sth. else
				}
				superBeat = false;
				gameModeSet = true;
			}
		}
		// gamemode == TapNHold
		else {
			int val_angle = 0;	// current angle to change ( not absolute value )
			if(!int.TryParse(val.ToString(), out num)) {
				// super beat
				if (val == 's') {
					superBeat = true;
					Beat();
				}
				// color ( switch color )
				else if(val == 'c') {
					color = color.Equals("blue") ? "orange" : "blue";
					Beat();
				}
				// turn 180°
				else if(val == 't') {
					val_angle += 180;
					// Angle accumulates without wrapping; the spawner receives values outside 0 to
					// 359.
					angle = direction == Direction.right ? angle += val_angle : angle -= val_angle;
					Beat();
				}
				// change direction to right
				else if(val == 'r') {
					direction = Direction.right;
					Beat();
				}
				// change direction to left
				else if(val == 'l') {
					direction = Direction.left;
					Beat();
				}
				// turn + spawn ball
				else if(val == 'p') {
					// val_angle is 0 on this path, so 'p', 'b' and 'd' spawn at the current angle
					// without turning.
					angle = direction == Direction.right ? angle += val_angle : angle -= val_angle;
					SpawnBall(angle, color, superBeat, nextToSpawn);
					gameModeSet = true;
					superBeat = false;
				}
				// turn + spawn powerup
				else if(val == 'b') {
					angle = direction == Direction.right ? angle += val_angle : angle -= val_angle;
					SpawnComboItem(angle, color);
				}
				// turn + spawn ball + spawn second ball on opposite side
				else if(val == 'd') {
					angle = direction == Direction.right ? angle += val_angle : angle -= val_angle;
					SpawnBall(angle, color, superBeat, nextToSpawn);
					SpawnBall(angle - 180, color.Equals("blue") ? "orange" : "blue", superBeat, string.Empty);
					gameModeSet = true;
					superBeat = false;
				}
			}
			// value to turn
			else {
				// turn val*10°
				if(num != 0) {
					// Digits turn by tens of degrees without spawning, e.g. 9 turns 90° in the
					// current direction.
					val_angle = num * 10;
					angle = direction == Direction.right ? angle += val_angle : angle -= val_angle;
					Beat();
				}
			}
		}				
    }

    public void GameOver()
    {
        Debug.Log("GAME OVER METHOD CALLED");
        CancelInvoke("Beat");
    }

	void SpawnBall(bool superBeat, string nextGameMode) {
        float randomFloat = UnityEngine.Random.Range(0.0f, 1.0f);
		float randomColor = UnityEngine.Random.Range(0.0f, 1.0f);

        string randomSide = getRandomSide();
        
		string randomBallColor = randomColor <= 0.5f ? "blue" : "orange";

		FindObjectOfType<RhythmBallSpawner>().SpawnBall(randomSide, randomBallColor, superBeat, nextGameMode);
    }

	void SpawnComboItem(string side, string color) {
		FindObjectOfType<RhythmBallSpawner>().SpawnComboItem(side, color);
	}

	void SpawnComboItem(int angle, string color) {
		FindObjectOfType<RhythmBallSpawner>().SpawnComboItem(angle, color);
	}

	void SpawnBall(string side, string color, bool superBeat, string nextGameMode) {
		// 1.5% chance to spawn powerups on desired sides
		float value = UnityEngine.Random.Range(0.0f, 1.0f);
		// About 1.5% of eligible spawns become a combo powerup instead of the ball.
		if(PowerUpPossible() && value < Values.INGAME_POWERUP_PROBABILITY) {
			SpawnComboPowerup(side);
		}
		else
			FindObjectOfType<RhythmBallSpawner>().SpawnBall(this.side, color, superBeat, nextGameMode);
	}

	void SpawnBall(int angle, string color, bool superBeat, string nextGameMode) {
		// 1.5% chance to spawn powerups on desired angles
		float value = UnityEngine.Random.Range(0.0f, 1.0f);
		if(PowerUpPossible() && value < Values.INGAME_POWERUP_PROBABILITY) {
			SpawnComboPowerup(angle);
		}
		else
			FindObjectOfType<RhythmBallSpawner>().SpawnBall(angle, color, superBeat, nextGameMode);
	}

	void SpawnComboPowerup (string side) {
		FindObjectOfType<RhythmBallSpawner>().SpawnComboPowerup(side);
	}

	void SpawnComboPowerup (int angle) {
		FindObjectOfType<RhythmBallSpawner>().SpawnComboPowerup(angle);
	}

	public void StartMusic() {
		float repeat_factor = 1.0f;		// factor to change playback speed

		// goldTeeth 120 BPM -> 1/8 notes repeat
		if(currentLevel.Equals("goldTeeth") || currentLevel.Equals("goldTeethEasy")) {
			repeat_factor = 2.0f;
		}
		// sparks 120 BPM -> 1/16 notes repeat
		else if(currentLevel.Equals("sparks")) {
			repeat_factor = 4.0f;
		}
		// fashion shopping 130 BPM -> 1/8 notes repeat
		else if(currentLevel.Equals("fashionShopping")) {
			repeat_factor = 2.0f;
		}
		// afterglow 130 BPM -> 1/8 notes repeat
		else if(currentLevel.Equals("afterglow")) {
			repeat_factor = 2.0f;
		}
		else {
			Debug.LogError("INVALID LEVEL");
		}

		// Interval is one beat divided by repeat_factor; at 120 BPM with factor 4, 60/120/4 =
		// 0.125 s per symbol.
		InvokeRepeating("Beat", 0.0f, 60f/bpm/repeat_factor);
	}

	/// <summary>
	/// Records the beat index a continued game restarts from: the next ball-spawning symbol after
	/// the last saved point that lies before currentBeat.
	/// </summary>
	public void OnCollect() {
		// The first call scans from 0; later calls start just after the saved index so the same
		// beat is not picked again.
		int i = !firstIndexRead ? 0 : beatContinue + 1;
		firstIndexRead = true;

		for(; i < currentBeat; i++) {
			// tap and hold -> if value == 'p' continue on next beat
			if(gameMode.Equals("TapNHold")) {
				if(values[i] == 'p') {
					beatContinue = i;
					break;
				}	// other possibility of pattern -> spawn two beats -> if values[i] == 'd' -> check for doubleCounter
				else if(values[i] == 'd') {
					// A 'd' spawns two balls, so the first collection only flips doubleCount and
					// the second saves the index.
					if(doubleCount == 0) {
						doubleCount = 1;
						break;
					} else if(doubleCount == 1) {
						doubleCount = 0;
						beatContinue = i;
						break;
					} else {
						Debug.LogError("INVALID DOUBLECOUNT!!");
					}
				}
			} else {
			// on classic and 90Degrees continue if ball numbers are played
				if(values[i] == '1' || values[i] == '2' || values[i] == '3' || values[i] == '4') {
					beatContinue = i;
					break;
				}
			}
		}
	}

	// set current beat to last saved index from which to continue
	public void ContinueGame() {
		SetCurrentBeat();
	}

	// used for reseting game mode when game is continued
	public void SetGameMode(string newGameMode) {
		gameMode = newGameMode;
	}

	void SetNextValues() {
        LoopManager loopManager = FindObjectOfType<LoopManager>();
        int difficultyLevel = GameState.getInstance().DifficultyLevel;
        values = loopManager.GetNextValues(currentLevel,difficultyLevel);
        Debug.Log("VALUES SET: " + Time.time);
    }

	/// <summary>
	/// Clears progress and loads the first loop before bpm is set, so StartMusic must run after
	/// this.
	/// </summary>
	public void SetLevel(string level) {
        values = null;
        currentBeat = 0;
        beatContinue = 0;
        firstIndexRead = false;
        currentLevel = level;
        SetNextValues();

        bpm = Values.GetBPM(Values.LevelToGameMode(level));
	}

	string getRandomSide() {
		float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);
		if (gameMode.Equals("classic")) {
			return randomValue <= 0.5f ? "up" : "down";
		} else if (gameMode.Equals("90Degrees")) {
			return randomValue <= 0.25f ? "left" :	// add quarters
					randomValue <= 0.5f ? "up" : 
						randomValue <= 0.75f ? "right" : "down";
		}
		Debug.LogError("NO RANDOM VALUE POSSIBLE!");
		return string.Empty;
	}

    // calculates the side of the next Ball that will spawn
	string getNextSide() {
		// classic mode -> switch to other side
		string gameModeSpawn = GameModeManager.gameModeSpawn;
		if(gameModeSpawn.Equals("classic")) {
			return side.Equals("up") ? "down" : "up";
		}
		// 90Degrees
		else if (gameModeSpawn.Equals("90Degrees")) {
			// calculate next value --> 1 quarter circle more
			int sideInt = Values.SideToInt(side);
			// Sides cycle through 1 to 4 and wrap from 4 back to 1.
			int newSideInt =  sideInt < 4 ? sideInt + 1 : 1;
			return Values.IntToSide(newSideInt);
		}
		// default
		Debug.LogError("NO RANDOM VALUE POSSIBLE!");
		return string.Empty;
	}
	
	/// Sets the current beat to the last index from which to continue
	void SetCurrentBeat() {
		currentBeat = beatContinue;
	}

	/// Checks if a powerup can be spawned at that time
	bool PowerUpPossible() {
		ComboManager cm = FindObjectOfType<ComboManager>();
		bool validComboCount = cm.multiplier < 8;
		// Powerups are blocked on super beats, while a mode switch is pending, before the first
		// collection, and once the multiplier reaches 8.
		return !superBeat && gameModeSet && firstIndexRead && validComboCount;
	}

}
