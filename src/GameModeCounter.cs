using UnityEngine;
using UnityEngine.UI;

public class GameModeCounter : MonoBehaviour
{
    /**
     * Script to attach to the Button GameObjects in the menus.
     * Used to count the number of games played for a given mode.
     * Changes color once the level is unlocked
     * */

    public string gameMode;

    public Text ValueText;
    public Image ValueIcon;

    // Use this for initialization
    void Start()
    {
        PlayerPrefsManager pref = PlayerPrefsManager.getInstance();

        bool unlocked = pref.GetUnlockedLevel(gameMode);

        if (unlocked)
        {
            SetValue(int.MaxValue);
        }
        else
        {
            int counter = pref.GetPlayableCounter(gameMode);
            SetValue(counter);
        }
    }

    public void SetValue(int value)
    {
        // Classic mode and the int.MaxValue marker for an unlocked mode both hide the counter and
        // show the icon.
        if (value == int.MaxValue || gameMode.Equals("classic"))
        {
            ValueIcon.color = Values.COLOR_BASIC_WHITE;
            ValueText.text = string.Empty;
        }
        else
        {
            ValueIcon.color = Values.COLOR_BASIC_INVISIBLE;
            ValueText.text = value.ToString();
        }
    }
}
