/*
 * Tints the sprite by color name, keeps the object across scene loads, and destroys it two seconds
 * later.
 */
using UnityEngine;

public class ColorAnimation : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    public void StartAnimation(string color)
    {
        DontDestroyOnLoad(this.gameObject);
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (color.Equals("blue"))
        {
            spriteRenderer.color = Values.COLOR_CYAN;
        }
        else if (color.Equals("orange"))
        {
            spriteRenderer.color = Values.COLOR_ORANGE;
        }
        else
        {
            // Any name other than blue or orange falls back to basic red.
            spriteRenderer.color = Values.COLOR_BASIC_RED;
        }

        Destroy(gameObject, 2f);
    }
}
