/*
 * Builds the note strings for each soundtrack's loops and hands them out as whitespace-free char
 * arrays. A coroutine fills fixed pattern tables five seconds after Start. GetValues then routes
 * each request by game mode and soundtrack name to a per-track getter, which picks table rows by
 * loop index, difficulty and chance. The generators expand each pattern letter into output tokens,
 * and DecodeMusicData removes the spaces. The colorBlue field is shared by every generator and
 * kept between calls, so each section continues from the color the previous one left.
 */
using UnityEngine;
using System;
using System.Collections;

public class SoundtrackValues : MonoBehaviour {

	private string[] partsGoldTeeth;
	private string[] partsGoldTeethEasy;
	private string[] patternsGoldTeeth;

	private string[] patternsSparks;

	private string[] partsFashionShopping;
	private string[] patternsFashionShopping;

	private string[][] partsAfterGlow;
	/// <summary>
	/// Indexed [row][column][variant] with rows 0-4 and columns 0-2 (classic, 90Degrees,
	/// tap-and-hold, as chosen in getAfterGlowValues); only variant 0 is ever filled.
	/// </summary>
	private string[][][] patternsAfterglow;

	/// <summary>
	/// Current color: true is written as "2" and false as "3". Generators flip it whenever they
	/// emit a color change, and getSparksValues randomizes it at loop 0.
	/// </summary>
	private bool colorBlue = true;

	// Use this for initialization
	void Start () {
		StartCoroutine( Initialize() );
	}

	IEnumerator Initialize(){
		// Every table stays null until this wait ends, so GetValues has to run after the coroutine
		// has passed this point.
		yield return new WaitForSeconds (5f);
		Debug.Log ("START: " + Time.time);
		InitializeGoldTeeth ();
		InitializeGoldTeeth ();
		InitializeGoldTeethEasy ();
		InitializeSparks ();
		InitializeFashionShopping ();
		InitializeAfterglow ();
		Debug.Log ("FINISH: " + Time.time);
	}

	/// <summary>
	/// Joins the decoded chars back into one string so they appear on a single log line.
	/// </summary>
	void LogValues(char[] values){
		string t = string.Empty;
		for (int count = 0; count < values.Length; count++) {
			t = t + values[ count ];
		}
		Debug.Log ("VALUES: " + t);
	}

	/////////////FUNCTION TO CALL TO GET THE VALUES//////////////////////
	public char[] GetValues( string soundtrack, int index, int difficultyLevel ){
		// Outside mixed mode the soundtrack name picks the getter; mixed mode always reads the
		// Afterglow tables.
		if (GameModeManager.GetGameMode() != "mixed") {
			char[] result = null;
			// Both gold-teeth names go to getGTValues, which chooses easy or normal parts by
			// difficulty rather than by name.
			if (soundtrack.Equals( "goldTeeth" ) || soundtrack.Equals( "goldTeethEasy" )) {
				string r = getGTValues( index, difficultyLevel );
				result = DecodeMusicData( r );
			} else if (soundtrack.Equals( "sparks" )) {
				string r = getSparksValues( index, difficultyLevel );
				result = DecodeMusicData( r );
			} else if (soundtrack.Equals( "fashionShopping" )) {
				string r = getFashionShoppingValues( index, difficultyLevel );
				result = DecodeMusicData (r);
				LogValues( result );
			} else {
				// An unknown name leaves result null, so the null check below also logs and null
				// is returned.
				Debug.LogError( "INVALID GAME MODE" );
			}
			if (result == null) {
				Debug.LogError( "RES = NULL DU ROBIN!!!!!!!!!!!!!!!!!!!!" );
			}
			return result;
		} else {
			string currentGameMode = GameModeManager.currentGameMode;
			Debug.Log ("GAME MODE: " + currentGameMode);
			// The next game mode's number minus one becomes the Afterglow column, which
			// getAfterGlowValues expects to be 0, 1 or 2.
			int l = Values.GameModeToInt( GameModeManager.GetNextGameMode() ) - 1;
			Debug.Log ("NEXT GAME MODE: " + GameModeManager.GetNextGameMode());
			string r = getAfterGlowValues( index, l, difficultyLevel );
			Debug.Log ("VALUE STRING: " + r);
			return DecodeMusicData( r );
		}
	}

	///////////////////DECODE EVERYTHING//////////////////
	private char[] DecodeMusicData(string txt){
		// Counts the non-whitespace chars first so the array has exactly the right size, then
		// copies them in order. Multi-char tokens stay adjacent, so "1 n8" becomes ['1','n','8'].
		int l = GetLength( txt );
		char[] chars = txt.ToCharArray ();
		char[] r = new char[l];
		int count2 = 0;
		foreach (char c in chars) {
			if (!char.IsWhiteSpace (c)) {
				r [count2] = c;
				count2++;
			}
		}
		return r;
	}

	private int GetLength(string txt){
		int r = 0;
		char[] chars = txt.ToCharArray ();
		foreach (char c in chars) {
			if (!char.IsWhiteSpace (c)) {
				r++;
			}
		}
		return r;
	}

	/////////////////INITIALIZATION/////////////
	private void InitializeGoldTeeth(){
		partsGoldTeeth = new string[ 5 ];
		// Raw note strings that getGTValues joins as they are, with no generator expanding them.
		partsGoldTeeth[ 0 ] = "1 8 8 n8 8 8 n8 0 1 8 8 8 n8 8 8 0         ";
		partsGoldTeeth[ 1 ] = "r8 0 2 8 8 0 3 8 8 0 n2 8 8 0 ns3 8        ";
		partsGoldTeeth[ 2 ] = "8 0 r2 0 2 8 0 r3 0 3 0 3 0 r2 s2 0        ";
		partsGoldTeeth[ 3 ] = "1 8 0 r2 s2 8 8 0 1 8 0 r3 3 0 s1 0        ";
		partsGoldTeeth[ 4 ] = "sr2 2 0 sr2 2 8 8 0 sr3 3 0 sr2 2 8 8 0    ";

	}

	private void InitializeGoldTeethEasy(){
		partsGoldTeethEasy = new string[ 5 ];
		partsGoldTeethEasy[ 0 ] = "2 0 2 0 8 0 8 0 3 0 3 0 8 0 8 0        2 0 0 n8 2 0 2 0 n2 0 0 8 2 0 s2 0      2 0 2 0 8 0 8 0 3 0 3 0 8 0 8 0        2 0 0 n8 2 0 2 0 n2 0 0 8 2 0 s2 0 ";
		partsGoldTeethEasy[ 1 ] = "n3 0 8 0 3 0 8 0 n3 0 8 0 3 0 s3 0     0 2 2 8 8 0 0 0 3 3 3 0 8 0 8 0         n3 0 8 0 3 0 8 0 n3 0 8 0 3 0 s3 0     0 2 2 8 8 0 0 0 3 3 3 0 8 0 8 0 ";
		partsGoldTeethEasy[ 2 ] = "c8 8 3 0 3 0 0 n3 0 3 0 3 0 n3 ns2 0   c8 8 3 0 3 0 0 n3 0 3 0 3 0 0 ns2 0     c8 8 3 0 3 0 0 n3 0 3 0 3 0 n3 ns2 0   c8 8 3 0 3 0 0 n3 0 3 0 3 0 0 ns2 0";
		partsGoldTeethEasy[ 3 ] = "s2 2 0 s3 3 8 8 0 ns3 3 0 s2 2 8 8 8   s2 2 2 0 s3 3 3 0 ns3 3 3 0 s2 2 2 8    s2 2 0 s3 3 8 8 0 ns3 3 0 s2 2 8 8 8   s2 2 2 0 s3 3 3 0 ns3 3 3 0 s2 2 2 8";
		partsGoldTeethEasy[ 4 ] = "0 2 2 8 8 0 0 0 3 3 3 0 8 0 8 0        2 0 0 n8 2 0 2 0 n2 0 0 8 2 0 s2 0    c8 8 3 0 3 0 0 n3 0 3 0 3 0 0 ns2 0        c8 8 3 0 3 0 0 n3 0 3 0 3 0 n3 ns2 0";

		// The pattern rows for getGoldTeethValues are filled here, alongside the easy parts.
		patternsGoldTeeth = new string[ 5 ];
		patternsGoldTeeth [0]  = "d i b 0 o 0 o 0 u i b 0 o 0 s 0";
		patternsGoldTeeth [1]  = "u 0 b 0 o 0 o 0 u b b 0 u o s 0";
		patternsGoldTeeth [2]  = "o 0 b 0 b 0 0 u 0 b 0 b 0 b s 0";
		patternsGoldTeeth [3]  = "s 0 0 o s 0 0 0 s 0 0 u s 8 8 0";
		patternsGoldTeeth [4]  = "s b 0 d b 8 8 0 s b 0 u s 8 8 8";

	}

	private void InitializeSparks(){
		patternsSparks = new string[9];
		// Each row is four 16-step groups of pattern letters, which generateSection90Degrees
		// expands.
		patternsSparks [0] = "b 0 0 o 0 0 b 0 0 o 0 0 b 0 0 0    u 0 0 o 0 0 b 0 0 o 0 0 b 0 0 0     b 0 0 o 0 0 b 0 0 o 0 0 b 0 0 0     c 0 0 o 0 0 b 0 0 o 0 0 b 0 0 0";
		patternsSparks [1] = "d 0 i 0 b 0 i 0 b 0 i 0 b 0 i 0    u 0 0 o 0 0 b 0 0 o 0 0 b 0 0 0     b 0 i 0 b 0 i 0 b 0 i 0 b 0 i 0     c 0 i 0 b 0 i 0 b 0 i 0 d 0 0 0";
		patternsSparks [2] = "b 0 0 o 0 0 b 0 0 o 0 0 b 0 0 0    u 0 i 0 b 0 i 0 b 0 i 0 b 0 o 0     b 0 i 0 b 0 i 0 b 0 i 0 b 0 i 0     b 0 0 o 0 0 b 0 0 o 0 0 b 0 0 0";
		patternsSparks [3] = "b 0 0 o 0 0 d 0 0 o 0 0 b 0 0 0    b 0 0 o 0 0 b 0 0 o 0 0 s 0 0 0     u 0 0 o 0 0 b 0 0 o 0 0 b 0 0 0     o o o o o o o o o o o o s 0 0 0";
		patternsSparks [4] = "c 0 i 0 b 0 i 0 b 0 i 0 b 0 i 0    c 0 b 0 b 0 b 0 b 0 0 o s 0 0 0     b 0 i 0 b 0 i 0 b 0 0 0 b 0 0 0     d 0 i 0 b 0 i 0 b 0 i 0 b 0 i 0";
		patternsSparks [5] = "c 0 i 0 b 0 i 0 b 0 i 0 b 0 i 0    c 0 i 0 b 0 i 0 b 0 i 0 s 0 0 0     b 0 b 0 b 0 b 0 u 0 0 0 b 0 0 0     o o o o o o o o o o o o s 0 0 0";
		patternsSparks [6] = "c 0 0 0 b 0 0 0 b 0 i 0 b 0 0 0    c 0 0 0 b 0 i 0 b 0 i 0 s 0 0 0     c 0 0 0 b 0 0 0 b 0 b 0 b 0 0 0     b 0 0 0 b 0 0 0 b i i i b 0 0 0";
		patternsSparks [7] = "c 0 0 0 b 0 0 0 b 0 i 0 b 0 0 0    c 0 0 0 b 0 i 0 b 0 0 o s 0 0 0     c 0 0 0 b 0 0 0 b 0 b 0 b 0 0 0     o o o o o o o o o o o o b 0 0 0";
		patternsSparks [8] = "b 0 0 o 0 0 b 0 0 o 0 0 b 0 0 0    c 0 0 o 0 0 b 0 0 o 0 0 s 0 0 0     b 0 0 o 0 0 b 0 0 o 0 0 u 0 0 0     b 0 0 o 0 0 b 0 0 o 0 0 b 0 0 0";
	}

	private void InitializeFashionShopping(){
		// Only rows 0 to 2 are filled, matching the 0, 1 or 2 that getFashionShoppingValues can
		// pick.
		patternsFashionShopping = new string[5];
		patternsFashionShopping [0] =  "d 0 0 0 0 R 0 l       0 0 0 0 R 0 b 0     l 0 0 0 0 L 0 r     0 0 0 0 r 0 l 0";
		patternsFashionShopping [1] =  "d c c b B r 0 l       0 c c c B B B 0     d c c b B l 0 r     0 c c c r 0 l 0";
		patternsFashionShopping [2] =  "d 0 u 0 p 0 U 0       u 0 p 0 p 0 u 0     p 0 U 0 U 0 p 0     p 0 u 0 u 0 p 0";
	}

	private void InitializeAfterglow(){
		patternsAfterglow = new string[5][][];
		// Allocates the whole 5x3x2 jagged array before any slot is assigned.
		for (int i = 0; i < patternsAfterglow.Length; i++) {
			patternsAfterglow[i] = new string[3][];
			for (int j = 0; j < patternsAfterglow[ i ].Length; j++) {
				patternsAfterglow[ i ][ j ] = new string[2];
			}
		}
		patternsAfterglow [0] [0] [0]   = "p o p w 0 0 0 c       0 p 0 p 0 p w o         c o p w 0 0 0 p         0 p 0 y 0 0 0 0";
		patternsAfterglow [1] [0] [0]   = "p o 0 0 1 o 0 0       1 o 0 O p o 0 0         p o 0 0 1 o 0 0         1 o 0 O y 0 0 0";
		patternsAfterglow [2] [0] [0]   = "0 O w o o 0 p 0       p o w p 0 p w 0         0 O w o o 0 p 0         p 0 y 0 0 0 0 0";
		patternsAfterglow [3] [0] [0]   = "p o p W o 0 0 c       0 p o W 0 p W o         c o p W o o 0 p         0 p 0 y 0 0 0 0";
		patternsAfterglow [4] [0] [0]   = "p o W 0 1 p W 0       1 o W 0 1 p W 0         1 o W 0 1 p W 0         1 o y 0 0 0 0 0";

		patternsAfterglow [0] [1] [0]   = "b o b w 0 0 0 u       0 o 0 b 0 b w o         c o b w 0 0 0 b         0 b 0 z 0 0 0 0";
		patternsAfterglow [1] [1] [0]   = "b o 0 0 d o 0 0       u o 0 o d o 0 0         w o 0 0 d o 0 0         u o 0 o z 0 0 0";
		patternsAfterglow [2] [1] [0]   = "0 o w o o 0 u 0       b o w b 0 u w 0         0 o w o o 0 b 0         u 0 z 0 0 0 0 0";
		patternsAfterglow [3] [1] [0]   = "b o u w o 0 0 u       0 b o w 0 b w o         d o p W o o 0 b         0 u 0 z 0 0 0 0";
		patternsAfterglow [4] [1] [0]   = "b o w 0 u b w 0       d o w 0 u b w 0         d o w 0 u b w 0         u o z 0 0 0 0 0";

		patternsAfterglow [0] [2] [0]   = "p B B w 0 0 0 w       0 R 0 l 0 B w l         l B B w 0 0 0 w         0 b 0 x 0 0 0 0";
		patternsAfterglow [1] [2] [0]   = "p c 0 0 L c 0 0       R c 0 b p p 0 0         p c 0 0 L c 0 0         R c 0 b x 0 0 0";
		patternsAfterglow [2] [2] [0]   = "0 c r w r 0 w 0       l B w c 0 u w b         0 c r w r 0 w 0         l B x 0 0 0 0 0";
		patternsAfterglow [3] [2] [0]   = "p B D d 0 0 0 w       0 R 0 d 0 B w l         l B D d 0 0 0 w         0 b 0 x 0 0 0 0";
		patternsAfterglow [4] [2] [0]   = "p c w 0 u b d 0       U c p 0 u b p 0         u c w 0 U b w 0         U c x 0 0 0 0 0";
	}


	/////////////GET VALUES//////////////
	public string getSparksValues(int index, int difficultyLevel){
		Debug.Log ("VALUE REQUESTED FOR LOOP " + ( index + 1 ) + "\nDIFFICULTY LEVEL: " + difficultyLevel);
		// Loops 0 and 3 to 7 join two sections, and loops 1 and 2 use one. Any other index logs an
		// error and returns null.
		switch (index) {
		case 0:
			// Loop 0 starts from a random color, and later sections carry that color on.
			colorBlue = (UnityEngine.Random.Range (0, 2) == 1);
			return generateSection90Degrees (patternsSparks [0], 5, 3, difficultyLevel, "90Degrees") + generateSection90Degrees (patternsSparks [0], 5, 3, difficultyLevel, "90Degrees");
		case 1:
			return generateSection90Degrees (patternsSparks[0], 5, 3, difficultyLevel, "90Degrees");
		case 2:
			return generateSection90Degrees (patternsSparks[0], 5, 3, difficultyLevel, "90Degrees");
		case 3:
			return generateSection90Degrees (patternsSparks[1], 5, 3, difficultyLevel, "90Degrees") + generateSection90Degrees (patternsSparks[1], 5, 3, difficultyLevel, "90Degrees");
		case 4:
			return generateSection90Degrees (patternsSparks[2], 5, 3, difficultyLevel, "90Degrees") + generateSection90Degrees (patternsSparks[2], 5, 3, difficultyLevel, "90Degrees");
		case 5:
			return generateSection90Degrees (patternsSparks[8], 5, 3, difficultyLevel, "90Degrees") + generateSection90Degrees (patternsSparks[3], 5, 3, difficultyLevel, "90Degrees");
		case 6:
			return generateSection90Degrees (patternsSparks[4], 5, 3, difficultyLevel, "90Degrees") + generateSection90Degrees (patternsSparks[5], 5, 3, difficultyLevel, "90Degrees");
		case 7:
			return generateSection90Degrees (patternsSparks[6], 5, 3, difficultyLevel, "90Degrees") + generateSection90Degrees (patternsSparks[7], 5, 3, difficultyLevel, "90Degrees");
		default:
			Debug.LogError ("INVALID INDEX");
			return null;
		}
	}
	public string  getGoldTeethValues(int index, int difficultyLevel){
		switch (index) {
		case 0:
		case 1:
			{
				string r = string.Empty;
				// Range(0, 2) returns 0 or 1, so each of the four sections uses row 0 or 1 at
				// random, in classic mode with maxRow 4 and minRow 2.
				for (int i = 0; i < 4; i++) {
					r += ( generateSection90Degrees (patternsGoldTeeth [UnityEngine.Random.Range (0, 2)], 4, 2, difficultyLevel, "classic") );
				}
				return r;
			}
		case 2:
			return generateSection90Degrees (patternsGoldTeeth [2], 4, 2, difficultyLevel, "classic") +
				generateSection90Degrees (patternsGoldTeeth [UnityEngine.Random.Range (0, 2)], 4, 2, difficultyLevel, "classic") +
				generateSection90Degrees (patternsGoldTeeth [2], 4, 2, difficultyLevel, "classic") +
				generateSection90Degrees (patternsGoldTeeth [UnityEngine.Random.Range (0, 2)], 4, 2, difficultyLevel, "classic");
		case 3:
			{
				string r = string.Empty;
				for (int i = 0; i < 4; i++) {
					// Range(3, 5) yields 3 or 4, so these four sections come from rows 3 and 4
					// only.
					r += ( generateSection90Degrees ( patternsGoldTeeth [ UnityEngine.Random.Range ( 3, 5 ) ], 4, 2, difficultyLevel, "classic" ) );
				}
				return r;
			}
		case 4:
			{
				string r = string.Empty;
				for (int i = 0; i < 4; i++) {
					// The first three sections are random picks from rows 0 and 1, and the last is
					// always row 2.
					if ( i < 3 ) {
						r += ( generateSection90Degrees ( patternsGoldTeeth [UnityEngine.Random.Range (0, 2)], 4, 2, difficultyLevel, "classic" ) );
					} else {
						r += ( generateSection90Degrees ( patternsGoldTeeth [2], 4, 2, difficultyLevel, "classic" ) );
					}
				}
				return r;
			}
		default:
			Debug.LogError ("INDEX OUT OF RANGE DU ROBIN!!!!");
			return null;
		}
	}

	string getGTValues(int index, int difficultyLevel){
		// Difficulty 1 returns the easy part unchanged, so index must then be 0 to 4. Higher
		// levels join four normal parts.
		if (difficultyLevel == 1) {
			return partsGoldTeethEasy[ index ];
		} else {
			string r = string.Empty;
			for ( int i = 0; i < 4; i++ ) {
				if ( index < 2 ) {
					r += partsGoldTeeth[ UnityEngine.Random.Range (0, 2) ];
				} else if ( index == 2 ) {
					// Positions 0 and 2 are always part 2, while positions 1 and 3 are part 0 or 1
					// at random.
					if ( i == 0 || i == 2 ) {
						r += partsGoldTeeth[ 2 ];
					} else {
						r += partsGoldTeeth[ UnityEngine.Random.Range (0, 2) ];
					}
				} else if ( index == 3 || index == 4 ) {
					r += partsGoldTeeth [ UnityEngine.Random.Range (3, 5) ];
				}  else {
					// An index above 4 logs on each of the four passes and leaves r empty, which
					// decodes to an empty array.
					Debug.LogError ("INVALID INDEX");
				}
			}
			return r;
		}
	}


	string getFashionShoppingValues(int index, int difficultyLevel){
		int l = 0;
		// Loops 1, 5 and 7 always use row 1. Every other loop uses row 0 or row 2 with equal odds.
		if ( index == 1 || index == 5 || index == 7 ) {
			l = 1;
		} else {
			l = ( UnityEngine.Random.Range ( 0, 2 ) == 0 ) ? 0 : 2;
		}
		return generateTapAndHoldValues ( patternsFashionShopping [l], difficultyLevel );
	}

	string getAfterGlowValues(int index, int i, int difficultyLevel){
		string[][][] patternSource = patternsAfterglow;
		// Maps the loop index to a table row: 0, 4 and 5 give 2 or 3; 1 gives 0; 2, 3 and 8 give
		// 0, 1 or 4 with equal odds; 6 and 7 give 3; 9 and 10 give 1; 11 gives 1 or 4; anything
		// else gives 0.
		switch ( index ) {
		case 0:
		case 4:
		case 5:
			index = ( UnityEngine.Random.Range ( 0, 2 ) == 0 ) ? 2 : 3;
			break;
		case 1:
			index = 0;
			break;
		case 2:
		case 3:
		case 8:
			{
				int c = UnityEngine.Random.Range ( 0, 3 );
				index = ( c == 0 ) ? 0 : ( c == 1 ) ? 1 : 4; 
			}
			break;
		case 6:
		case 7:
			index = 3;
			break;
		case 9:
		case 10:
			index = 1;
			break;
		case 11:
			index = ( UnityEngine.Random.Range ( 0, 2 ) == 0 ) ? 1 : 4;
			break;
		default:
			index = 0;
			break;
		}
		// Column i is read here before the branch below, so it must already be 0, 1 or 2 for this
		// access.
		string patternData = patternSource [index] [i] [ 0 ];
		if (i == 0) {
			return generateClassicValues ( patternData, difficultyLevel );
		} else if (i == 1) {
			return generateSection90Degrees (patternData, 5, 3, difficultyLevel, "90Degrees");
		} else if (i == 2) {
			return generateTapAndHoldValues ( patternData, difficultyLevel );
		} else {
			Debug.LogError ("INVALID INDEX 'i'");
			return null;
		}
	}

	/////////////GENERATE VALUES////////////
	private string generateSection90Degrees(string pattern, int maxRow, int minRow, int difficultyLevel, string gameMode){
		char[] rows = pattern.ToCharArray ();
		string r = string.Empty;
		int count = 0;

		// Difficulty 1 lowers the chance that a same-color run is allowed to grow past maxRow.
		float difficultyFactor = ( difficultyLevel == 1 ) ? 0.33f : 0.5f;

		foreach (char c in rows) {
			string s = c.ToString ();
			if (c == 'b' || c == 'o') {
				// count is the length of the current same-color run. Past maxRow a note only
				// continues with chance (count / maxRow) * difficultyFactor, which uses integer
				// division. With maxRow 5, a count of 5 to 9 gives 1, so the chance is 50%, or 33%
				// at difficulty 1.
				if (count < maxRow || ( count > minRow && UnityEngine.Random.Range (0f, 1f) < ( count / maxRow ) * difficultyFactor )) {
					if (c == 'o') {
						// For 'o', about 33% of steps become a rest "0" and about 60% become "8",
						// wrapped half the time in n markers. The remaining 7% or so become the
						// current color digit.
						bool b = ( UnityEngine.Random.Range (0f, 1f) < 0.5f );
						string n = ( gameMode.Equals ("90Degrees") ) ? ( b ? "nnc" : string.Empty ) : ( b ? "nc8" : string.Empty );
						if (UnityEngine.Random.Range (0f, 1f) < 0.33f) {
							s = "0";
						} else if (UnityEngine.Random.Range (0f, 1f) < 0.9f) {
							s = n + "8" + n;
							count++;
						} else {
							s = ( colorBlue ? "2" : "3" );
							count++;
						}
					} else {
						//determine random ness
						//depends on difficulty level
						float f = 0.1f + ( difficultyLevel - 1 ) * 0.1f;
						// f is 0.1 at difficulty 1 and rises by 0.1 per level, for example 0.3 at
						// level 3.
						bool randomChange = UnityEngine.Random.Range (0f, 1f) < f;
						if (randomChange) {
							// At difficulty 1 a change always flips the color. Higher levels flip
							// half the time and otherwise call change with level 2; its reset of
							// count to 1, plus the increment below, leaves count at 2.
							if (( difficultyLevel == 1 ) || UnityEngine.Random.Range (0f, 1f) < 0.5 ) {
								colorBlue = !colorBlue;
								s = gameMode.Equals ("classic") ? ( colorBlue ? "n2" : "n3" ) : ( colorBlue ? "nn2" : "nn3" );
							} else {
								s = change (2, ( UnityEngine.Random.Range (0f, 1f) < 0.5 ) );
								count = 1;
							}
						} else {
							s = ( colorBlue ? "2" : "3" );
						}
						count++;
					}
				} else if (count >= maxRow || UnityEngine.Random.Range (0f, 1f) < 0.25f) {
					colorBlue = !colorBlue;
					s = ( c == 'o' ) ? "nnc8" : ( colorBlue ? "nn2" : "nn3" );
					count = 1;
				}
			} else if (c == 'c') {
				// 'c', 'u' and 'd' each delegate to change, with a random, upward or downward
				// direction, and restart the run count.
				s = change (difficultyLevel, UnityEngine.Random.Range (0, 2) == 1);
				count = 1;
			} else if (c == 'u') {
				s = change (difficultyLevel, true);
				count = 1;
			} else if (c == 'd') {
				s = change (difficultyLevel, false);
				count = 1;
			} else if (c == 's') {
				s = "s" + ( colorBlue ? "2" : "3" );
				count++;
			} else if (c == 'i') {
				// Range(0, 5) yields 0 to 4, so 2 of 5 steps (40%) become a note.
				if (UnityEngine.Random.Range (0, 5) <= 1) {
					s = "8";
					count++;
				} else {
					s = "0";
				}
			} else if (c == 'w' || c == 'W') {
				// 'w' and 'W' always flip the color; 'W' also adds an "s" prefix.
				colorBlue = !colorBlue;
				s = ( ( c == 'W' ) ? "s" : string.Empty) + "nn" + ( colorBlue ? "2" : "3" );
			} else if (c == 'x' || c == 'y' || c == 'z') {
				// Wraps the color digit in the letter pair, so 'y' with colorBlue true gives
				// "y2Y".
				s = c + ( colorBlue ? "2" : "3" ) + Char.ToUpper( c ); 
			} 
			r += s;
		}
		return r;
	}

	private string generateClassicValues(string pattern, int difficultyLevel){
		char[] rows = pattern.ToCharArray ();
		string r = string.Empty;
		foreach (char c in rows) {
			string s = string.Empty;
			switch ( c ) {
			case 'c':
				s = s + changeClassic ();
				break;
			case 's':
				s = s + "s" + ( colorBlue ? "2" : "3" );
				break;
			case 'i':
				// Range(1, 11) yields 1 to 10, so 'i' is a note 30% of the time at difficulty 1,
				// 60% at 2, and always from level 4 up.
				s = s + ( (UnityEngine.Random.Range (1, 11 ) <= ( 3 * difficultyLevel ) ) ? "8" : "0" );
				break;
			case 'o':
				s = s + ( (UnityEngine.Random.Range ( 1, 11 ) <= 7 ) ? "8" : "0" );
				break;
			case 'O':
				s = s + ( (UnityEngine.Random.Range ( 1, 11 ) <= 7 ) ? "n8" : "0" );
				break;
			case '1':

				s = s + ( ( UnityEngine.Random.Range ( 0, 2 ) == 0 ) ? changeClassic () : ( colorBlue ? "2" : "3" ) );
				break;
			case 'p':
				// 'p' keeps the current color unless the roll is at or below difficulty, so it
				// keeps the color 90% of the time at level 1.
				s = s + ( (UnityEngine.Random.Range ( 1, 11 ) > difficultyLevel ) ? ( colorBlue ? "2" : "3" ) : changeClassic () );
				break;
			case 'w':
				s = s + switchClassic ();
				break;
			case 'W':
				s = s + "s" + switchClassic ();
				break;
			case 'x':
			case 'y':
			case 'z':
				s = s + c + ( colorBlue ? "2" : "3" ) + Char.ToUpper ( c );
				break;
			default:
				// Spaces, zeros and any unlisted chars are copied through unchanged.
				s = c.ToString ();
				break;
			}
			r += s;
		}
		Debug.Log ("RESULT: " + r);
		return r;
	}

	private string changeClassic(){
		//change direction -> same color | change color -> same direction
		int r = UnityEngine.Random.Range (0, 2);
		// Both branches read colorBlue after any flip, so the digit written is always the color
		// now in effect.
		if (r == 0) {
			colorBlue = !colorBlue;
			return ( colorBlue ? "2" : "3" );
		} else {
			return "n" + ( colorBlue ? "2" : "3" );
		}
	}

	/// <summary>
	/// Unlike changeClassic, this always flips the color and marks the flip with "n".
	/// </summary>
	private string switchClassic(){
		colorBlue = !colorBlue;
		return "n" + ( colorBlue ? "2" : "3" );
	}

	private string change(int difficultyLevel, bool up){
		// Range(1, 3) yields only 1 or 2, with equal odds.
		int choice = UnityEngine.Random.Range(1, 3);
		if (choice == 1) {
			// The direction prefix is kept when difficulty is 1 or when a roll of 0 to 10 is below
			// 10 - difficulty: 8 of 11 at level 2 and 7 of 11 at level 3. This choice also flips
			// the color, and drops the prefix if the roll fails.
			string direction = ( difficultyLevel == 1 || UnityEngine.Random.Range (0, 11 ) < ( 10 - difficultyLevel ) ) ? ( up ? "nnn" : "n" ) : string.Empty;
			colorBlue = !colorBlue;
			string color = (colorBlue ? "2" : "3");
			return direction + color;
		} else if (choice == 2){
			// This choice keeps the current color and falls back to "nn" when the roll fails.
			string direction = ( difficultyLevel == 1 || UnityEngine.Random.Range (0, 11 ) < ( 10 - difficultyLevel ) ) ? ( up ? "nnn" : "n" ) : "nn";
			string color = (colorBlue ? "2" : "3");
			return direction + color;
		} else {
			Debug.LogError ("SASFOIHAFOIHAWFOIH");
			return string.Empty;
		}
	}

	private string generateTapAndHoldValues(string data, int difficultyLevel){
		char[] rows = data.ToCharArray ();
		string r = string.Empty;
		foreach (char c in rows) {
			// Roughly 20% of tokens get a "tc" prefix. The default case below overwrites tp, so
			// spaces and zeros never carry it.
			string tp = ( UnityEngine.Random.Range (1, 11) <= 2 ) ? "tc" : string.Empty;
			switch (c) {
			case 'r':
				// The angle is 4 or 5 times difficulty. For 'R' at difficulty 2 with a roll of 7,
				// the value is 14, getAngle gives "95", and the token is "r95p".
				tp = tp + "r" + getAngle ( UnityEngine.Random.Range ( 4, 6 ) * difficultyLevel ) + "p";
				break;
			case 'l':
				tp = tp + "l" + getAngle ( UnityEngine.Random.Range ( 4, 6 ) * difficultyLevel ) + "p";
				break;
			case 'R':
				tp = tp + "r" + getAngle ( UnityEngine.Random.Range ( 4, 9 ) * difficultyLevel ) + "p";
				break;
			case 'L':
				tp = tp + "l" + getAngle ( UnityEngine.Random.Range ( 4, 9 ) * difficultyLevel ) + "p";
				break;
			case 'd':
				tp = tp + "l" + getAngle ( UnityEngine.Random.Range ( 4, 6 ) * difficultyLevel ) + "d";
				break;
			case 'D':
				tp = tp + "r" + getAngle ( UnityEngine.Random.Range ( 4, 6 ) * difficultyLevel ) + "d";
				break;
			case 'b':
				tp = tp + "l" + getAngle ( UnityEngine.Random.Range ( 3, 5 ) * difficultyLevel ) + "b";
				break;
			case 'B':
				tp = tp + "r" + getAngle ( UnityEngine.Random.Range ( 3, 5 ) * difficultyLevel ) + "b";
				break;
			case 'u':
				tp = tp + ( UnityEngine.Random.Range (0, 2 ) == 0 ? "r" : "l" ) + getAngle ( UnityEngine.Random.Range ( 4, 6 ) * difficultyLevel ) + ( UnityEngine.Random.Range (0, 2 ) == 0 ? "b" : "p" );
				break;
			case 'U':
				tp = tp + ( UnityEngine.Random.Range (0, 2 ) == 0 ? "r" : "l" ) + getAngle ( UnityEngine.Random.Range ( 4, 9 ) * difficultyLevel ) + ( UnityEngine.Random.Range (0, 2 ) == 0 ? "b" : "p" );
				break;
			case 'p':
				tp = tp + "p";
				break;
			case 'c':
				tp = tp + "b";
				break;
			case 'w':
				tp = tp + "tcp";
				break;
			case 'W':
				tp = tp + "tcd";
				break;
			case 'x':
			case 'y':
			case 'z':
				tp = tp + c + "p" + Char.ToUpper ( c ); 
				break;
			default:
				// Replaces tp entirely, which discards any "tc" prefix rolled above.
				tp = c.ToString ();
				break;
			}
			r += tp;
		}
		return r;
	}

	/// <summary>
	/// Splits values above 9 into a run of digits that sum to the value, so 14 gives "95" and 20
	/// gives "992". Each digit is a single char and so remains separate after decoding.
	/// </summary>
	string getAngle(int a){
		string r = string.Empty;
		if (a > 9) {
			while (a > 0) {
				if (a > 9) {
					r += 9;
					a -= 9;
				} else {
					r += a;
					a = 0;
				}
			}
		} else {
			r += a;
		}
		return r;
	}
}
