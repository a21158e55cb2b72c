using UnityEngine;

/// <summary>
/// Made once by GameManager in the splash scene and kept across scene loads; plays the transition
/// to the next mode of a mixed run.
/// </summary>
[RequireComponent(typeof(Animator))]
public class TransitionAnimator : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 1 for classic, 2 for 90Degrees, 3 for any other mode (see GameManager.Transition).
    /// </summary>
    public void StartTransition(int type)
    {
        GetComponent<Animator>().SetTrigger("transition" + type);
    }
}
