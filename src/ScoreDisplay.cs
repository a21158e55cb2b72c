using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The score text of the game scene; GameState.increaseScore hands it every new score.
/// </summary>
public class ScoreDisplay : MonoBehaviour
{
    void Start()
    {
        DisplayScore(GameState.getInstance().getScore());
    }

    public void DisplayScore(int score)
    {
        GetComponent<Text>().text = score.ToString();
    }
}
