/*
 * Runs the pre-round countdown. On start it blinks a "Tap To Start" prompt every half second and
 * waits for a tap. The first qualifying tap starts a 3, 2, 1, GO sequence driven by a repeating
 * Invoke, which calls GameManager.Go at zero and stops itself one tick later. Continue brings back
 * the blinking prompt and the tap check so the countdown can run again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDownTimer : MonoBehaviour
{
    Text text;
    Text tapToStartText;

    int timer = 3;
    bool countDownActive;
    SoundManager soundManager;

    bool isVisible = true;

    // Use this for initialization
    void Start()
    {
        // Marks the player as not started, so play waits for the countdown.
        FindObjectOfType<PlayerControl>().hasStarted = false;
        soundManager = FindObjectOfType<SoundManager>();
        text = GetComponent<Text>();
        text.text = string.Empty;
        tapToStartText = GameObject.Find("TapToStart").GetComponent<Text>();
        InvokeRepeating("SetVisibility", 0.5f, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {

        if (!countDownActive)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A dialog overlay is treated as showing while its raycastTarget flag is set, and
                // taps are ignored then.
                bool overlayActive = GameObject.Find("Overlay").GetComponent<Image>().raycastTarget;
                Vector2 pxPos = Input.mousePosition;
                float screenWidth = Screen.width;
                float screenHeight = Screen.height;
                if (!overlayActive)
                {
                    // Taps in the top-left corner are ignored. On a 1000x2000 screen that is x
                    // below 200 and y above 1750, because mouse y counts up from the bottom.
                    if (!(pxPos.x < screenWidth * 0.2f && pxPos.y > screenHeight * 0.875f))
                    {
                        StartCountdown();
                        countDownActive = true;
                    }
                }
            }
        }
    }

    void DecreaseTime()
    {
        // Starting from 3, the ticks show 2, then 1, then GO at 0. The tick at -1 clears the text
        // and cancels the repeat.
        timer--;
        if (timer > 0)
        {
            text.text = timer.ToString();
            soundManager.PlayCountDownSound("counting");
        }
        else if (timer == 0)
        {
            text.text = "GO!";
            soundManager.PlayCountDownSound("go");
            FindObjectOfType<GameManager>().Go();
        }
        else
        {
            text.text =  string.Empty;
            CancelInvoke("DecreaseTime");
        }
    }

    /* Starts the Countdown-Timer before allowing the player to start controlling the white player ball*/
    public void StartCountdown()
    {
        timer = 3;
        text.text = timer.ToString();
        // The first tick comes after 0.5 s, so 3, 2, 1 and GO each stay on screen for half a
        // second.
        InvokeRepeating("DecreaseTime", 0.5f, 0.5f);
        soundManager.PlayCountDownSound("counting");
        // Stops the blinking and clears the prompt so it does not show over the numbers.
        CancelInvoke("SetVisibility");
        tapToStartText.text = string.Empty;
    }

    /* Toggles the visibility of you the text-object, to let the player know to tap to start
      * Is called every 0.5 secs  */
    public void SetVisibility()
    {
        isVisible = !isVisible;
        if (isVisible)
        {
            tapToStartText.text = "Tap To Start";
        }
        else
        {
            tapToStartText.text = string.Empty;
        }
    }

    public void Continue()
    {
        InvokeRepeating("SetVisibility", 0.5f, 0.5f);
        countDownActive = false;
    }
}
