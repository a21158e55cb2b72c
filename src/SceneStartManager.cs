/*
 * Keeps its object alive across scene loads; at game over, for non-pro players only, it may
 * schedule one promo popup to appear a second later.
 */
using UnityEngine;

public class SceneStartManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		DontDestroyOnLoad (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void GameOverSceneStart(){

		if (!PlayerPrefsManager.getInstance ().HasProVersion) {

			// The integer overload gives 1 to 4. A 1 shows the remove-ads popup, a 2 shows the
			// beta signup popup if the player has not signed up, and 3 or 4 show nothing.
			float random = Random.Range (1, 5);

			if (random == 1 && !PlayerPrefsManager.getInstance ().HasProVersion) {
				// Invoke finds the method by its name string, so renaming ShowRemoveAdsPopup
				// breaks this call without any compile error.
				Invoke ("ShowRemoveAdsPopup", 1);
			}

			if (random == 2 && !PlayerPrefsManager.getInstance ().hasSignedUpForBetaTester) {

				GameObject.FindObjectOfType<AnalyticsHelper> ().BetaTesterDialogShown ();
				Invoke ("ShowBetaTesterSignupPopup", 1);
			}
		}
	}

	void ShowRemoveAdsPopup(){

		GameObject.FindObjectOfType<UIHandler> ().ShowRemoveAdsPopup ();
	}

	void ShowBetaTesterSignupPopup(){
	
		GameObject.FindObjectOfType<UIHandler> ().ShowBetaTesterSignupPopup ();	
	}

}
