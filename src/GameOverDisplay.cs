/*
 * Fills the game-over texts once on start. This object's Text gets the last score from GameState,
 * and the two assigned Texts get the stored highscore and games-played count for the current mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverDisplay : MonoBehaviour
{
    Text scoreText;
    public Text highscoreText;
    public Text gamesPlayedText;

    // Use this for initialization
    void Start()
    {
        string gameMode = GameModeManager.GetGameMode();
        scoreText = GetComponent<Text>();
        PlayerPrefsManager ppm = PlayerPrefsManager.getInstance();

        highscoreText.text = ": " + ppm.GetHighscore(gameMode).ToString();
        gamesPlayedText.text = ": " + ppm.GetGamesPlayed(gameMode).ToString();
        scoreText.text = "Score: " + GameState.getInstance().getScore().ToString();
    }
}
