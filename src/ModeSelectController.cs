/*
 * Drives the mode selection screen's four buttons, which are found by name on start and indexed 1
 * to 4 through Values. Select stores the chosen index, gives GameModeManager the matching mode
 * name and recolors every button. After the first call it also spins the chosen mode's icon in a
 * coroutine and plays a sound and an analytics event. Buttons.Retry reads currentSelected to
 * restart the same mode.
 */
using System.Collections;
using UnityEngine;

public class ModeSelectController : MonoBehaviour
{
    public Sprite blue;
    public Sprite blueSelected;

    public Sprite orange;
    public Sprite orangeSelected;

    public Sprite grey;
    public Sprite greySelected;

    public int currentSelected;

    /// <summary>
    /// Slot order matters: slot i stands for mode i+1 in SetColors.
    /// </summary>
    GameObject[] buttons = new GameObject[4];

    /// <summary>
    /// True only until the first Select, so the selection made in Start skips the animation, sound
    /// and analytics.
    /// </summary>
    bool start = true;

    // Use this for initialization
    void Start()
    {
        buttons[0] = GameObject.Find("btn_classic");
        buttons[1] = GameObject.Find("btn_90");
        buttons[2] = GameObject.Find("btn_tapNHold");
        buttons[3] = GameObject.Find("btn_mixed");

        string gameMode = GameModeManager.GetGameMode();

        // Preselects the mode GameModeManager already holds, mapped to its 1-based index.
        int index_game_mode = Values.GameModeToInt(gameMode);
        Select(index_game_mode);
    }

    public void Select(int selected)
    {
        currentSelected = selected;

        string gameMode = Values.GameModeToString(selected);
        GameModeManager gmm = FindObjectOfType<GameModeManager>();
        gmm.SetGameMode(gameMode);

        if (!start)
        {

            // 1 to 3 pick their own animation; 4 or any other value falls through to the mixed
            // one.
            if(selected == 1)
            {
                StartCoroutine(RotationClassic());
            }
            else if (selected == 2)
            {
                StartCoroutine(Rotation90());
            }
            else if (selected == 3)
            {
                
                StartCoroutine(RotationTapHold());
            }
            else
            {
                
                StartCoroutine(RotationMixed());
            }
            FindObjectOfType<SoundManager>().PlayButtonSound();
            FindObjectOfType<AnalyticsHelper>().AnalyticsGameModeSwitched();
        }
        SetColors(selected);

        start = false;
    }

    IEnumerator RotationClassic()
    {
        
        Transform targetTransform = GameObject.Find("classic_classic").gameObject.transform;
        // Twelve frames of 15 degrees each turn the icon 180 degrees.
        for (int i = 0; i < 12; i++)
        {
            targetTransform.Rotate(0, 0, 15);
            yield return null;
        }
    }

    IEnumerator Rotation90()
    {
        Transform targetTransform = GameObject.Find("90_90").gameObject.transform;
        // Six frames of 15 degrees each turn the icon 90 degrees.
        for (int i = 0; i < 6; i++)
        {
            targetTransform.Rotate(0, 0, 15);
            yield return null;
        }
    }

    IEnumerator RotationMixed()
    {
        Transform targetTransform = GameObject.Find("mixed_classic").gameObject.transform;
        Transform targetTransform2 = GameObject.Find("mixed_90").gameObject.transform;
        Transform targetTransform3 = GameObject.Find("mixed_tapNHold").gameObject.transform;

        // Over 24 frames the first icon turns 180 degrees (12 steps), the second 90 degrees (6
        // steps), and the third speeds up from 5 to 16.5 degrees per frame, 258 degrees in all.
        float angle = 5;
        for (int i = 0; i < 24; i++)
        {
            if (i < 12)
            {
                targetTransform.Rotate(0, 0, 15);
                if (i < 6)
                {
                    targetTransform2.Rotate(0, 0, 15);
                }
            }
            targetTransform3.Rotate(0, 0, angle);
            angle += 0.5f;
            yield return null;

        }
    }

    IEnumerator RotationTapHold()
    {
        Transform targetTransform = GameObject.Find("tapNHold_tapNHold").gameObject.transform;
        // The step grows by 0.5 each frame: 5, 5.5, up to 16.5, which adds up to 258 degrees over
        // 24 frames.
        float angle = 5;
        for (int i = 0; i < 24; i++)
        {
            targetTransform.Rotate(0, 0, angle);
            angle += 0.5f;
            yield return null;

        }
    }

    public void SetColors(int selected)
    {
        PlayerPrefsManager pref = PlayerPrefsManager.getInstance();
        for (int i = 0; i < buttons.Length; i++)
        {
            // Button i is checked as mode i+1. Playable or unlocked modes are blue, or orange if
            // they equal latestLevel, and locked modes are grey. For example, with mode 2
            // selected, unlocked and latest, the result is "orangeSelected", which
            // ModeSelectButton.SetSprite decodes.
            bool playable = pref.GetPlayable(i + 1);
            bool unlocked = pref.GetUnlockedLevel(Values.GameModeToString(i + 1));

            string mode;
            if (playable || unlocked)
            {
                bool isCurrent = (pref.latestLevel == (i + 1));
                if (isCurrent)
                {
                    mode = "orange";
                }
                else
                {
                    mode = "blue";
                }

            }
            else
            {
                mode = "grey";
            }
            
            if (i + 1 == selected)
            {
                mode += "Selected";
            }

            buttons[i].GetComponent<ModeSelectButton>().SetSprite(mode);
        }
    }
}
