/*
 * Holds shared constants and lookups: colours, side and direction strings, prefs key prefixes, and
 * ad and sound names. It also maps between game-mode numbers, mode names, level names and BPMs.
 * Modes are numbered 1 classic, 2 90Degrees, 3 TapNHold and 4 mixed; PlayerPrefsManager subtracts
 * one from these numbers to get array indexes. Unknown input usually logs an error and returns 0,
 * an empty string or a default instead of throwing.
 */
using UnityEngine;
using System;
using VoxelBusters.NativePlugins;

public class Values {

	public const string STRING_COLOR_ORANGE = "orange";
	public const string STRING_COLOR_BLUE = "blue";

	public static Color COLOR_BASIC_RED = new Color(0.8f,0.30f,0.3f,1);
	public static Color COLOR_BASIC_GREEN = new Color(0.30f,0.8f,0.3f,1);
	public static Color COLOR_BASIC_WHITE = new Color(1,1,1,1);
	public static Color COLOR_BASIC_INVISIBLE = new Color(1,1,1,0);
	/// <summary>
	/// Each channel is divided by 255f to get a value from 0 to 1; the f makes it float division,
	/// because 243/255 in integers would be 0.
	/// </summary>
	public static Color COLOR_ORANGE = new Color(243/255f,146/255f,0,1);
	public static Color COLOR_CYAN 	 = new Color(47/255f,242/255f,244/255f,1);
	/// <summary>
	/// The _50 colours are the same hues at half alpha.
	/// </summary>
	public static Color COLOR_ORANGE_50 = new Color(243/255f,146/255f,0,0.5f);
	public static Color COLOR_CYAN_50 	= new Color(47/255f,242/255f,244/255f,0.5f);

	public const string POWERUP_AUTOCOLLECT = "autoCollect";
	public const string POWERUP_SLOWMOTION = "slowMo";

	public const string SIDE_UP = "up";
	public const string SIDE_DOWN = "down";
	public const string SIDE_LEFT = "left";
	public const string SIDE_RIGHT = "right";

	public const string SIDE_OBLIQUE = "side_oblique";

	public const string DIRECTION_VERTICAL = "vertical";
	public const string DIRECTION_HORIZONTAL = "horizontal";
	public const string DIRECTION_OBLIQUE = "oblique";

	public const string SOUND_POWERUP_AUTOCOLLECT = "sound_autoCollect";
	public const string SOUND_POWERUP_SLOWMOTION = "sound_slowMotion";
	public const string SOUND_BALL = "sound_ball";

	public enum SIDE {
		left,
		right
	};

	public const float INGAME_MINRADIUS = 6.5f;
	public const float INGAME_POWERUP_PROBABILITY = 0.015f;

	/// <summary>
	/// The prefixes are joined with a mode name to form saved keys, so changing a value here leaves
	/// data saved under the old key unread.
	/// </summary>
	public const string PLAYERPREFS_HIGHSCORE = "highscore";
	public const string PLAYERPREFS_GAMESPLAYED = "gamesPlayed";
	public const string PLAYERPREFS_GAMESPLAYEDSESSION = "gamesPlayedSession";
	public const string PLAYERPREFS_TOTALSCORE = "totalScore";
	public const string PLAYERPREFS_TOTALSCORESESSION = "totalScoreSession";
	public const string PLAYERPREFS_TOTALSCORESESSIONGEN = "totalScoreSessionGen";
	public const string PLAYERPREFS_UNLOCKEDLEVEL = "unlockedLevel";
	public const string PLAYERPREFS_AVERAGESCORE = "averageScore";
	public const string PLAYERPREFS_AVERAGESCORESESSION = "averageScoreSession";
	public const string PLAYERPREFS_HASPROVERSION = "hasProVersion";
	public const string PLAYERPREFS_SECONDTRIES = "seconTries";
	public const string PLAYERPREFS_PLAYABLECOUNTER = "chancesLeft";
	/// <summary>
	/// These three values equal the literal keys in PlayerPrefsManager's tutorialShown,
	/// NumberOfShares and hasSignedUpForBetaTester properties.
	/// </summary>
	public const string PLAYERPREFS_TUTORIALSHOWN = "tutorialShown";
	public const string PLAYERPREFS_FIRSTSESSION = "firstSession";
	public const string PLAYERPREFS_NUMBEROFSHARES = "numberOfShares";
	public const string PLAYERPREFS_HASSIGNEDUPFORBETATESTER = "hasSignedUpForBetaTester";
	public const string PLAYERPREFS_GDPRCONSENTGIVEN = "gdprConsentGiven";
	public const string PLAYERPREFS_UPLOADEDSCORE = "uploadedScore";

	/// <summary>
	/// Returns 0 for an unknown mode, which becomes index -1 in callers that subtract one.
	/// </summary>
	public static int GameModeToInt(string gameMode){
	
		switch(gameMode){
		case GAMEMODE_CLASSIC:
			return 1;
		case GAMEMODE_90:
			return 2;
		case GAMEMODE_TAPANDHOLD:
			return 3;
		case GAMEMODE_MIXED:
			return 4;
		default:
			Debug.LogError("INVALID GAME MODE!!: "+gameMode);
			return 0;
		}
	}

	/// <summary>
	/// Gives the same mapping as GameModeToString; only the logged message differs.
	/// </summary>
	public static string IntToGameMode(int gameMode){

		switch(gameMode){
		case 1:
			return GAMEMODE_CLASSIC;
		case 2:
			return GAMEMODE_90;
		case 3:
			return GAMEMODE_TAPANDHOLD;
		case 4:
			return GAMEMODE_MIXED;
		default:
			Debug.LogError("INVALID INT INPUT");
			return string.Empty;
		}

	}

	public static string GameModeToString(int gameMode)
	{

		switch (gameMode) {
		case 1:
			return GAMEMODE_CLASSIC;
		case 2:
			return GAMEMODE_90;
		case 3:
			return GAMEMODE_TAPANDHOLD;
		case 4:
			return GAMEMODE_MIXED;
		default:
			Debug.LogError ("INVALID GAMEMODE!");
			return string.Empty;
		}

	}

	public const string GAMEMODE_CLASSIC = "classic";
	public const string GAMEMODE_90 = "90Degrees";
	public const string GAMEMODE_TAPANDHOLD = "TapNHold";
	public const string GAMEMODE_MIXED = "mixed";

	/// <summary>
	/// Classic maps to the easy variant, so LevelToGameMode(goldTeeth) gives classic but converting
	/// classic back gives goldTeethEasy.
	/// </summary>
	public static string GameModeToLevel(string gameMode){

		switch(gameMode){
		case GAMEMODE_CLASSIC:
			return LEVEL_GOLDTEETH_EASY;
		case GAMEMODE_90:
			return LEVEL_SPARKS;
		case GAMEMODE_TAPANDHOLD:
			return LEVEL_FASHIONSHOPPING;
		case GAMEMODE_MIXED:
			return LEVEL_AFTERGLOW;
		default:
				Debug.LogError("INVALID GAMEMODE!!");
				return string.Empty;
		}

	}

	public static string LevelToGameMode(string level){

		// Calling Equals on a null level throws NullReferenceException before any check runs.
		if(level.Equals(LEVEL_GOLDTEETH) || level.Equals(LEVEL_GOLDTEETH_EASY)){
		
			return GAMEMODE_CLASSIC;
		}

		if(level.Equals(LEVEL_SPARKS)){
		
			return GAMEMODE_90;
		}

		if(level.Equals(LEVEL_FASHIONSHOPPING)){
		
			return GAMEMODE_TAPANDHOLD;		
		}

		if(level.Equals(LEVEL_AFTERGLOW)){
		
			return GAMEMODE_MIXED;		
		}

		Debug.LogError("INVALID LEVEL!");
		return string.Empty;
	}

	public const string LEVEL_GOLDTEETH = "goldTeeth";
	public const string LEVEL_GOLDTEETH_EASY = "goldTeethEasy";
	public const string LEVEL_SPARKS = "sparks";
	public const string LEVEL_FASHIONSHOPPING = "fashionShopping";
	public const string LEVEL_AFTERGLOW = "afterglow";

	public const string ADVERTISING_INTERSTITIAL = "interstitial";
	public const string ADVERTISING_VIDEO = "video";
	public const string ADVERTISING_REWARDED = "rewarded";
	public const string ADVERTISING_TRIGGER_CONTINUE = "rewarded_continue";
	public const string ADVERTISING_TRIGGER_PLAYGAMEMODE = "rewarded_playGameMode";
	public const string ADVERTISING_TRIGGER_REGULAR = "ad_regular";

	public static bool GameModeIsValid(string gameMode){
	
		// The comparison is case-sensitive, so "Classic" is rejected.
		if(gameMode.Equals(GAMEMODE_CLASSIC)|| gameMode.Equals(GAMEMODE_90) || gameMode.Equals(GAMEMODE_TAPANDHOLD) || gameMode.Equals(GAMEMODE_MIXED))
		{			
			return true;		
		}
		else{
			return false;
		}
	}

	public static string RandomGameMode(){
	
		// The integer Range excludes its upper bound, so rnd is 1, 2 or 3 and mixed is never
		// picked.
		int rnd = UnityEngine.Random.Range (1,4);
		return IntToGameMode (rnd);
	}

	public static string IntToSide(int side){
	
		// An unknown number gives SIDE_UP, while SideToInt maps unknown strings to 0, so
		// converting 0 to a side and back returns 1.
		switch(side){
		case 1: return SIDE_UP;
		case 2: return SIDE_RIGHT;
		case 3: return SIDE_DOWN;
		case 4: return SIDE_LEFT;
		default: return SIDE_UP;
		}
	}

	public static int SideToInt(string side){
		switch(side){
		case SIDE_UP: return 1;
		case SIDE_RIGHT: return 2;
		case SIDE_DOWN: return 3;
		case SIDE_LEFT: return 4;
		default: return 0;
		}
	}

	public static string IntToColor(int color){

		// Only 2 and 3 are mapped; every other number logs an error and returns blue.
		switch (color){		
		case 2:return STRING_COLOR_BLUE;
		case 3:return STRING_COLOR_ORANGE;
		default:
			Debug.LogError("INVALID INT INPUT!!");
			return STRING_COLOR_BLUE;
		}
	}

	public static Color GetBasicColor(string color, float alpha){
	
		// Blue gives the same values as COLOR_CYAN with the requested alpha; any other string,
		// orange or unknown, gives orange.
		if (color.Equals (STRING_COLOR_BLUE)) {
			return new Color (47/255f,242/255f,244/255f, alpha);					
		} 

		return new Color (243/255f,146/255f,0, alpha);
	}

	public const string SOUND_COUNTING = "counting";
	public const string SOUND_GO = "go";

	public const string ROTATION_VERTICAL = "vertical";
	public const string ROTATION_HORIZONTAL = "horizontal";

	public const string PLAY_SERVICES_APPLICATION_ID = "<play-services-application-id>";
	public const string SERVER_CLIENT_ID = "<server-client-id>";

	/// <summary>
	/// Each mode has a fixed tempo; an unknown mode logs an error and returns 0.
	/// </summary>
	public static int GetBPM(string gameMode){

		int bpm = 0;

		if (gameMode.Equals (GAMEMODE_CLASSIC)) {
			bpm = 120;		
		} else if (gameMode.Equals (GAMEMODE_90)) {
			bpm = 128;		
		} else if (gameMode.Equals(GAMEMODE_TAPANDHOLD)) {
			bpm = 126;
		} else if (gameMode.Equals (GAMEMODE_MIXED)) {		
			bpm = 128;
		}  else {
			Debug.LogError ("INVALID GAME MODE");		
		}

		return bpm;
	}

}
