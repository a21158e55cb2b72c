/*
 * Fills this Image by the ratio of the current score to a goal fixed on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour {

    public Image img;

    float value;
    int goal;
	// Use this for initialization
	void Start () {
        img = GetComponent<Image>();
        img.fillAmount = 0;

        string gameMode = GameModeManager.GetGameMode();
        bool mixed = GameModeManager.mixed;
        PlayerPrefsManager ppm = PlayerPrefsManager.getInstance();
        bool unlocked = ppm.GetUnlockedLevel(gameMode);

        // The goal is 30 while the mode is locked outside mixed play. Otherwise it is the stored
        // highscore, with 30 used when the highscore is zero.
        if(!unlocked && !mixed)
        {
            goal = 30;
        }
        else
        {
            goal = ppm.GetHighscore(gameMode);
            goal = goal == 0 ? 30 : goal;
        }

    }
	
	// Update is called once per frame
	void Update () {
        // For example, score 15 with goal 30 gives a fill of 0.5; any score past the goal keeps
        // the bar full.
        value = (float)GameState.getInstance().getScore()/goal;
        img.fillAmount = value <= 1? value : 1;

        // When the ratio is exactly 1, the object named Center is tinted orange.
        if (value == 1)
        {
            GameObject.Find("Center").gameObject.GetComponent<Image>().color = new Color(0.9f, 0.6f, 0.15f);
        }
	}
}
