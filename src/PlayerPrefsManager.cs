/*
 * Keeps the player's progress for four game modes in memory and in ZPlayerPrefs: games played,
 * highscores, remaining plays and unlocked levels, plus pro status and second chances. Start sets
 * up the store, clears it on the very first launch, reads the pro state, resets the session count
 * and calls Preload. Preload fills four parallel arrays indexed by mode number minus one. After
 * that, getters read those arrays, while setters update the array and the stored key together.
 * Other scripts reach the object through INSTANCE, which is only set in Start, so they must not
 * call it before Start has run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PlayerPrefsManager : MonoBehaviour {

    /// <summary>
    /// Arrays are indexed by Values.GameModeToInt minus one: 0 classic, 1 90Degrees, 2 TapNHold, 3
    /// mixed.
    /// </summary>
    private bool[] isPlayable = new bool[4];
    private int[] playableCounter = new int[4];
    private int[] highscores = new int[4];
    public int latestLevel;
    private int[] gamesPlayed = new int[4];
	public int gamesPlayedSession;
	/// <summary>
	/// Null until Preload runs; GetUnlockedLevel, AddGamesPlayed and UnlockNewLevel all index it
	/// directly.
	/// </summary>
	private bool[] unlockedLevel;

	public int tutorialShown {

		get {
			return ZPlayerPrefs.GetInt ("tutorialShown");
		}

		set {
			ZPlayerPrefs.SetInt ("tutorialShown", value);
		}
	}

	public int NumberOfShares {

		get {
			return ZPlayerPrefs.GetInt ("numberOfShares");		
		}

		set {
			ZPlayerPrefs.SetInt ("numberOfShares", value);		
		}
	}

	public bool hasSignedUpForBetaTester {

		get {
            
			// The flag is stored as an int, and only 1 reads as true; a missing key reads as 0, so
			// false.
			return ZPlayerPrefs.GetInt("hasSignedUpForBetaTester") == 1;		
		}

		set {
			ZPlayerPrefs.SetInt ("hasSignedUpForBetaTester",value?1:0);		
		}
	}

	/// <summary>
	/// Read from the store in Start and changed only by UnlockPro.
	/// </summary>
	public bool HasProVersion {

		get;
		private set;
	}

	public int SecondTries {

		get;
		private set;
	}

    public static PlayerPrefsManager INSTANCE;

	// Use this for initialization
	void Start () {

		INSTANCE = this;

		// This must come before every other ZPlayerPrefs call in Start, because each of them reads
		// or writes through the initialised store.
		ZPlayerPrefs.Initialize ("<zpp-password>","<zpp-salt>");

		// A missing key reads as 0, so the first launch wipes everything stored and then sets the
		// marker, so later launches skip the wipe.
		if (ZPlayerPrefs.GetInt ("firstSession") == 0) {
			ZPlayerPrefs.DeleteAll ();
			ZPlayerPrefs.SetInt ("firstSession", 1);
		}

		HasProVersion = ZPlayerPrefs.GetInt (Values.PLAYERPREFS_HASPROVERSION) == 1 ? true : false;
		Debug.Log ("PRO USER? " + HasProVersion);
		SecondTries = ZPlayerPrefs.GetInt (Values.PLAYERPREFS_SECONDTRIES);
		SetSessionStats (true, 0);
		Preload ();
	}

	public static PlayerPrefsManager getInstance(){

		return INSTANCE;	
	}


	#region UNLOCK PRO VERSION

	//promo
	public void ValidateCode(string code){

		Debug.Log ("HAS PRO VERSION? " + HasProVersion);
		// SetResult checks alreadyUnlocked first, so a valid code on a pro account shows the red
		// message and adds no second tries.
		SetResult(HasProVersion,ValidCode(code));
	}

	IEnumerator RequestURL( WWW www ) {

		yield return www;        

		// Only the exact response text "VALID" unlocks; any other body counts as invalid.
		if( www.text.Equals("VALID") ) {
			SetResult(false,true);		
		} else {
			SetResult(false,false);
		}
	} 

	//PRO HANDLING
	public void SetResult(bool alreadyUnlocked, bool valid){

		// Needs a GameObject named txt_link_valid that has a Text component; if Find returns null,
		// the GetComponent call throws NullReferenceException.
		Text txt_result = GameObject.Find ("txt_link_valid").GetComponent<Text> ();

		if (alreadyUnlocked) {
			txt_result.color = Values.COLOR_BASIC_RED;
			txt_result.text = "pro version already unlocked!";
		} 
		else{
			if (valid) {
				UnlockPro (true);
				txt_result.color = Values.COLOR_BASIC_GREEN;
				txt_result.text = "pro version unlocked\n+ 10 second chances added!";			
			}
			else{
				txt_result.color = Values.COLOR_BASIC_RED;
				txt_result.text = "\ninvalid code!";
			}
		}
	}


	/// <summary>
	/// Exact, case-sensitive match against a fixed list; every other string, including empty or
	/// null, falls to default and returns false.
	/// </summary>
	bool ValidCode(string code){

		switch(code){
		case "<promo-code-1>":
			return true;
		case "<promo-code-2>":
			return true;
		case "<promo-code-3>":
			return true;
		case "<promo-code-4>":
			return true;
		case "<promo-code-5>":
			return true;
		case "<promo-code-6>":
			return true;
		case "<promo-code-7>":
			return true;
		case "<promo-code-8>":
			return true;
		case "<promo-code-9>":
			return true;
		case "<promo-code-10>":
			return true;
		default :
			return false;
		}
	}


	public bool IsGdprConsentGiven()
	{
		// Stored as 0 when never asked or the key is missing, 1 when given and 2 when refused; it
		// is read through PlayerPrefs, not ZPlayerPrefs.
		int consent = PlayerPrefs.GetInt(Values.PLAYERPREFS_GDPRCONSENTGIVEN);

		switch (consent) {
		case 0:

			// The dialog opens on every call until SetGdprConsent stores 1 or 2; a UIHandler must
			// exist in the scene.
			GameObject.FindObjectOfType<UIHandler> ().ShowGdprDialog ();
			return false;

		case 1:
			//GivenGdpr
			return true;

		case 2:
			//Not given gdpr
			return false;

		default:

			break;
		}
		return false;
	}

	public void SetGdprConsent(bool consentGiven)
	{
		//If user hasn't given consent 0
		//If user gives consent 1
		//If user doesn't give consent 2

		int givenConsent = consentGiven ? 1 : 2;

		// Storing 2 for a refusal, rather than leaving 0, keeps IsGdprConsentGiven from showing
		// the dialog again.
		PlayerPrefs.SetInt (Values.PLAYERPREFS_GDPRCONSENTGIVEN, givenConsent);

		if(consentGiven)
		{
		}

	}




	//PRO HANDLING
	public void UnlockPro(bool promoCode){

		// Needs an AnalyticsHelper in the scene.
		AnalyticsHelper analyticsHelper = GameObject.FindObjectOfType<AnalyticsHelper> ();

		analyticsHelper.AnalyticsUnlockPro (promoCode);
		// UnlockPro does not check HasProVersion itself, so each call adds another 10 tries;
		// callers do that check.
		AddSecontTries (10);
		HasProVersion = true;
		ZPlayerPrefs.SetInt (Values.PLAYERPREFS_HASPROVERSION, 1);
		Debug.Log ("USER UNLOCKED PRO VERSION");
	}

	void AddSecontTries(int amount){

		// Updates the property and the stored key together so they keep the same value.
		SecondTries += amount;
		ZPlayerPrefs.SetInt (Values.PLAYERPREFS_SECONDTRIES, SecondTries);
		Debug.Log ("SECONT TRIES AVAILABLE: " + ZPlayerPrefs.GetInt (Values.PLAYERPREFS_SECONDTRIES));
    }

	public void UseSecondChance(){

		SecondTries--;
		ZPlayerPrefs.SetInt (Values.PLAYERPREFS_SECONDTRIES, SecondTries);
	}

	#endregion





	/// <summary>
	/// With initialize set, the count resets to 0; otherwise it rises by exactly one, for example
	/// from 2 to 3.
	/// </summary>
	public void SetSessionStats(bool initialize, int toAdd){

		if (initialize) {
			ZPlayerPrefs.SetInt (Values.PLAYERPREFS_GAMESPLAYEDSESSION, 0);
			gamesPlayedSession = 0;
		} else {
			int new_gamesPlayedSession = gamesPlayedSession + 1;
			ZPlayerPrefs.SetInt (Values.PLAYERPREFS_GAMESPLAYEDSESSION, new_gamesPlayedSession);
			this.gamesPlayedSession = new_gamesPlayedSession;
		}
	}









	#region LEVEL STUFF

	int LoadGamesPlayed(string gameMode){
        // The key is the prefix followed by the mode name, for example gamesPlayed90Degrees; the
        // highscore, uploaded-score, counter and unlock keys are built the same way.
        int key = ZPlayerPrefs.GetInt (Values.PLAYERPREFS_GAMESPLAYED + gameMode);
		return key;
	}

	public void AddGamesPlayed(string gameMode){

		// An unknown mode makes GameModeToInt return 0, so index is -1 and the array access
		// throws.
		int index = Values.GameModeToInt (gameMode) - 1;
		int new_gp = gamesPlayed [index];
		new_gp = new_gp + 1;
		gamesPlayed [index] = new_gp;

		// Each game uses up one play; once the counter reaches 0 the mode is no longer playable,
		// unless it is unlocked.
		if (playableCounter [index] > 0) {
			// SetPlayableCounter clamps at 0 and updates isPlayable itself. For classic the
			// counter starts at int.MaxValue, so it never reaches 0.
			SetPlayableCounter (gameMode, -1);		
		}

		if (playableCounter [index] == 0) {
			isPlayable [index] = unlockedLevel [index];		
		}

        ZPlayerPrefs.SetInt (Values.PLAYERPREFS_GAMESPLAYED + gameMode, new_gp);
	}

	int LoadHighscore(string gameMode){
		return ZPlayerPrefs.GetInt (Values.PLAYERPREFS_HIGHSCORE + gameMode);
	}

	public void SetHighscore(string gameMode, int value){

		int index = Values.GameModeToInt (gameMode) - 1;
		
		// A new value must be strictly higher; an equal score is not written again.
		if (value > highscores [index]) {

            ZPlayerPrefs.SetInt (Values.PLAYERPREFS_HIGHSCORE + gameMode, value);
			highscores [index] = value;		
		}
	}

	public int GetUploadedScore(string gameMode){
		return ZPlayerPrefs.GetInt (Values.PLAYERPREFS_UPLOADEDSCORE + gameMode);
	}

	public void SetUploadedScore(string gameMode, int value){
		ZPlayerPrefs.SetInt (Values.PLAYERPREFS_UPLOADEDSCORE + gameMode, value);
	}

	/// <summary>
	/// Works out and writes the remaining-plays counter. Classic always gets int.MaxValue. A mode
	/// never played gets 1 free try, and an unlocked mode gets int.MaxValue. Any other mode keeps
	/// its stored count. An invalid mode logs an error and returns 0.
	/// </summary>
	int LoadPlayableCounter(string gameMode){

		if (Values.GameModeIsValid (gameMode)) {
						
			int index = Values.GameModeToInt (gameMode) - 1;

			int firstTryUsed = LoadGamesPlayed (gameMode);
			// True once the mode has been played at least once.
			bool unlockedNextLevel = !(LoadGamesPlayed (gameMode) == 0);

			if(gameMode.Equals(Values.GAMEMODE_CLASSIC)){
				
				ZPlayerPrefs.SetInt (Values.PLAYERPREFS_PLAYABLECOUNTER + gameMode, int.MaxValue);
				return int.MaxValue;
			}			

			if (!unlockedNextLevel) {

				ZPlayerPrefs.SetInt (Values.PLAYERPREFS_PLAYABLECOUNTER + gameMode, 1);
				return 1;
			} 

			int number = Values.GameModeToInt(gameMode);

			// Reads the unlock flags straight from the store, not from the unlockedLevel field.
			if(LoadUnlockedLevel()[number-1]){

				ZPlayerPrefs.SetInt (Values.PLAYERPREFS_PLAYABLECOUNTER + gameMode, int.MaxValue);
				return int.MaxValue;				
			}

            // The mode has been played but is not unlocked, so this is the stored count left; a
            // missing key gives 0.
            int key = ZPlayerPrefs.GetInt(Values.PLAYERPREFS_PLAYABLECOUNTER + gameMode);

            return key;
		}

		Debug.LogError ("INVALID GAME MODE!!");
		return 0;
	}

	/// <summary>
	/// Adds toAdd to the current count and clamps the result at 0, so 1 plus -3 gives 0. A mode at
	/// 0 stays playable only if it is unlocked.
	/// </summary>
	public void SetPlayableCounter(string gameMode, int toAdd){
	
		int currentAmount = GetPlayableCounter (gameMode);
		int newAmount = currentAmount + toAdd;
		newAmount = newAmount < 0 ? 0 : newAmount;
		bool unlocked = GetUnlockedLevel(gameMode);

		if (newAmount == 0 && !unlocked) {

			isPlayable [Values.GameModeToInt (gameMode) - 1] = false;
		} else {

			isPlayable [Values.GameModeToInt (gameMode) - 1] = true;		
		}

        ZPlayerPrefs.SetInt (Values.PLAYERPREFS_PLAYABLECOUNTER + gameMode, newAmount);
		playableCounter [Values.GameModeToInt (gameMode) - 1] = newAmount;
	}

	bool LoadPlayable(string gameMode){

		// LoadPlayableCounter also writes the counter key as a side effect.
		bool playable = !(LoadPlayableCounter (gameMode) == 0);

		return playable;
	}

	/// <summary>
	/// Index 0 (classic) is always unlocked; indexes 1 to 3 are true only when their stored unlock
	/// key equals 1.
	/// </summary>
	bool[] LoadUnlockedLevel(){

		bool[] array = new bool[4];

		//0 == true
		array [0] = true;

		for (int i = 1; i < 4; i++) {

			// i+1 turns the array index into a mode number, so i=1 reads the 90Degrees key.
			string mode = Values.GameModeToString (i+1);

			array [i] = ZPlayerPrefs.GetInt (Values.PLAYERPREFS_UNLOCKEDLEVEL + mode) == 1;
		}
			
		return array;
	}

	public bool GetUnlockedLevel(string gameMode){

		int index = Values.GameModeToInt (gameMode) - 1;

		return unlockedLevel [index];	
	}

	public void UnlockNewLevel(string gameMode)
	{
		int index = Values.GameModeToInt (gameMode) - 1;
		bool doubleUnlock = unlockedLevel [index];

		// Returning early means the level-up analytics event is sent at most once per mode.
		if (doubleUnlock) {

			return;		
		}

		AnalyticsHelper analyticsHelper = GameObject.FindObjectOfType<AnalyticsHelper> ();
		string mode = Values.GameModeToString (index + 1);
		analyticsHelper.AnalyticsLevelUp (index+1, GetGamesPlayed (mode));

		unlockedLevel [index] = true;
		ZPlayerPrefs.SetInt (Values.PLAYERPREFS_UNLOCKEDLEVEL + gameMode, 1);
	}

	/// <summary>
	/// Returns the first of modes 1 to 3 whose stored play count is 0, so if classic was played but
	/// 90Degrees was not, it returns 2. When all three have been played it returns 4, because mode
	/// 4 is not checked.
	/// </summary>
	public int GetLatestLevel(){
		for(int level=1; level<4; level++){

			string gameMode = Values.GameModeToString(level);

			if(LoadGamesPlayed(gameMode)==0){

				return level;
			}

		}

		return 4;
	}

	/// <summary>
	/// Same rule as GetLatestLevel, but it uses the in-memory gamesPlayed array and writes the
	/// result to latestLevel.
	/// </summary>
	public void SetLatestLevel(){
		for (int level=1; level<4; level++) {

			string gameMode = Values.GameModeToString (level);

			if (GetGamesPlayed (gameMode) == 0) {

				latestLevel = level;
				return;
			}

		}

		latestLevel = 4;
	}

	public void Preload(){
	
		Debug.Log ("START: " + Time.time);

		for(int i=0; i<isPlayable.Length; i++){

			string gameMode = Values.GameModeToString(i+1);

			// Loaded again on every pass and once more after the loop, so unlockedLevel is already
			// set before LoadPlayable runs.
			unlockedLevel = LoadUnlockedLevel ();

			isPlayable[i] = LoadPlayable(gameMode);

			playableCounter[i] = LoadPlayableCounter(gameMode);
			highscores[i] = LoadHighscore(gameMode);

			gamesPlayed[i] = LoadGamesPlayed(gameMode);

		}
		

		// Forces classic to int.MaxValue, matching what GetPlayableCounter returns for index 0.
		playableCounter[0] = int.MaxValue;

		latestLevel = GetLatestLevel();
		unlockedLevel = LoadUnlockedLevel ();
		Debug.Log ("END: " + Time.time);


	}

	public bool GetPlayable(int i){
		
		// Takes a mode number from 1 to 4, not an array index.
		return isPlayable[i-1];
	}

	public int GetPlayableCounter(string gameMode){
	
		int index = Values.GameModeToInt (gameMode)-1;

		if (index == 0) {

			return int.MaxValue;		
		}
		else{
			return playableCounter[index];		
		}
	}

	public int GetGamesPlayed(string gameMode){
	
		int index = Values.GameModeToInt (gameMode) - 1;

		return gamesPlayed [index];
	}

	public int GetHighscore(string gameMode){
	
		int index = Values.GameModeToInt (gameMode) - 1;

		// For an unknown mode, GameModeToInt gives 0, so index is -1; the guard then falls back to
		// classic's highscore instead of throwing.
		if (index < 0 || index > 3) {

			Debug.Log ("INVALID PARAMETER!");
			index = 0;
		}

		int score = highscores[index];	
		return score;
	}


	#endregion


}
