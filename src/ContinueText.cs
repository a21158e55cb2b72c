/*
 * Sets its Text once on start from the prefs manager's SecondTries count. A positive count reads
 * like "2 left", and zero or below shows "watch ad".
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueText : MonoBehaviour
{

    PlayerPrefsManager purchases;
    Text txt;

    // Use this for initialization
    void Start()
    {
        txt = GetComponent<Text>();
        purchases = PlayerPrefsManager.getInstance();

        int tries = purchases.SecondTries;
        if(tries > 0) {
            Debug.Log("TEXT: " + txt);
            Debug.Log("ScondTries: " + tries);
            txt.text = tries + " left";
        }
        else
        {
            txt.text = "watch ad";
        }
    }

}
