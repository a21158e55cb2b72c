/*
 * Loads build scene 1 in the background on start and shows the progress on the object named
 * Slider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Animations;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreenController : MonoBehaviour
{
    Slider slider;
    AsyncOperation async;

    // Use this for initialization
    void Start()
    {
        slider = GameObject.Find("Slider").GetComponent<Slider>();
        LoadSplashScreen();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LoadSplashScreen()
    {
        StartCoroutine(LoadSplash());
    }

    IEnumerator LoadSplash()
    {
        async = SceneManager.LoadSceneAsync(1);
        // While activation is held back, Unity stops progress at 0.9. Dividing by 0.9 maps that
        // point to a full slider, and allowing activation once 0.9 is reached lets isDone become
        // true so the loop ends.
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            slider.value = async.progress / 0.9f;
            if (async.progress == 0.9f)
            {
                async.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
