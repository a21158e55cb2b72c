/*
 * Shows a combo sprite picked by a 1-based value and removes its own object 1.5 seconds later.
 */
using UnityEngine;

public class ComboPopUp : MonoBehaviour
{
    public Sprite[] comboSprites;

    public void PopUp(int value)
    {
        
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();

        // value must be at least 1. With three sprites, value 2 picks index 1, and value 7 falls
        // back to the last sprite at index 2.
        if(value - 1 < comboSprites.Length)
        {
            sprite.sprite = comboSprites[value - 1];
           
        }
        else
        {
            sprite.sprite = comboSprites[comboSprites.Length - 1];
        }

        Invoke("Destroy", 1.5f);
    }

    /// <summary>
    /// Invoke calls this by name. It removes the whole game object, not just this component.
    /// </summary>
    void Destroy()
    {
        Destroy(gameObject);
    }

}
