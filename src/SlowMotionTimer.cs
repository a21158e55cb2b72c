using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar that shows the slow motion running out: full at StartTimer, empty (hidden) once the
/// duration has passed in game time.
/// </summary>
public class SlowMotionTimer : MonoBehaviour
{
    Image image;
    float duration;
    float remaining;

    void Start()
    {
        image = GetComponent<Image>();
        image.fillAmount = 0;
    }

    public void StartTimer(float duration)
    {
        this.duration = duration;
        remaining = duration;
    }

    void Update()
    {
        if (remaining > 0)
        {
            remaining -= Time.deltaTime;
            image.fillAmount = remaining > 0 ? remaining / duration : 0;
        }
    }
}
