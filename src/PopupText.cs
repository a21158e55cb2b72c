using UnityEngine;
using UnityEngine.UI;

/* Script for the Text that indicates how many more games are required to unlock the next level*/
public class PopupText : MonoBehaviour {

    Text text;

    int counter;

    /// <summary>
    /// The animation state lives in the Animator's "animation" parameter, so toggling it flips that
    /// animation on or off.
    /// </summary>
    private bool anim
    {
        get { return GetComponent<Animator>().GetBool("animation"); }
        set { GetComponent<Animator>().SetBool("animation", value); }
    }

    private void Awake()
    {
        text = GetComponent<Text>();
        text.text = string.Empty;
        anim = false;
        counter = 0;
        // The text object persists across scene loads, so Awake runs only once for it.
        DontDestroyOnLoad(gameObject);
    }

    public void SetValue(string txt)
    {
        text.text = txt;
    }

    /* Toggles boolean state of anim and activates/deactivates the animation in the Unity Animator*/
    public void StartAnimation()
    {
        anim = !anim;
    }

}
