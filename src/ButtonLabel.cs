/*
 * Sets this Text once on start. It shows a new-mode notice only when the mixed flag is set, the
 * score is at least 30 and the current mode's stored highscore is still zero; otherwise the label
 * is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLabel : MonoBehaviour
{
    Text text;

    // Use this for initialization
    void Start()
    {
        Debug.Log("BUTTON LABEL SCRIPT IS BEING USED!");
        text = GetComponent<Text>();
        GameState gs = GameState.getInstance();
        int score = gs.getScore();
        Debug.Log("A");
        int highscore = PlayerPrefsManager.getInstance().GetHighscore(GameModeManager.GetGameMode());

        if (GameModeManager.mixed && score >= 30 && highscore == 0)
        {
            text.text = "NEW GAME MODE!";
        }
        else
        {
            text.text = string.Empty;
        }

        
    }

}
