/*
 * Loads scenes by name after a delay and keeps a number for the loaded scene. It survives scene
 * loads and starts by scheduling the main menu in 3 seconds. LoadLevel(name, delay) stores the
 * name and Invokes the parameterless LoadLevel, which starts the async load and maps the name to
 * the index the UI handler gets on exit.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    private string levelToLoad;
    public int loadedSceneIndex;

    /// <summary>
    /// While true, the ad condition below always passes.
    /// </summary>
    private bool test = true;
    private float delayTime = 0.7f;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        LoadLevel("Main Menu", 3f);
        HandleUI();
    }

    public void LoadLevel(string name, float delay)
    {
        HandleUI();
        levelToLoad = name;

        // Invoke calls the parameterless overload by name, and it reads levelToLoad when it runs.
        // A second call within the delay changes the scene that both pending calls load.
        Invoke("LoadLevel", delay);

        if(levelToLoad.Equals("Game Over")) {
            AdHelper ad = FindObjectOfType<AdHelper>();
            PlayerPrefsManager prefs = PlayerPrefsManager.getInstance();
            int gamesPlayed = prefs.gamesPlayedSession;
            // Integer division: 5 games this session with 1 ad shown gives 5/2 = 2 > 1, so an ad
            // shows.
            if((gamesPlayed/2 > ad.adsShown) || test) {
                ad.ShowAd();
            }
        } else if (levelToLoad.Equals("Game")) {
			GameState.getInstance().reset();
		}
    }

    public void LoadLevel()
    {
        SceneManager.LoadSceneAsync(levelToLoad);
        // Set when the load starts. LoadingScreen is 0 up to Game at 4, and any other name, "Game
        // Over" included, is 5.
        loadedSceneIndex = levelToLoad.Equals("LoadingScreen")
            ? 0
            : (levelToLoad.Equals("Splash") 
                ? 1
                : (levelToLoad.Equals("Main Menu") 
                    ? 2
                    : (levelToLoad.Equals("Select Mode") 
                        ? 3
                        : (levelToLoad.Equals("Game") 
                            ? 4
                            : 5 ))));
    }

    public void QuitRequest()
    {
        Application.Quit();
    }

    private void HandleUI() {
        UIHandler ui = GameObject.Find("UIHandler").gameObject.GetComponent<UIHandler>();
        // Passes the index of the scene being left, since loadedSceneIndex changes only when the
        // next load starts.
        ui.OnLevelExit(loadedSceneIndex);

    }

}
