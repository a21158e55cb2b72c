using UnityEngine;
using UnityEngine.UI;


public class ModeSelectButton : MonoBehaviour
{
    public Sprite blue;
    public Sprite blueSelected;

    public Sprite orange;
    public Sprite orangeSelected;

    public Sprite grey;
    public Sprite greySelected;

    /// <summary>
    /// Only the "selected" suffix changes the sprite, so orange and grey inputs still get the blue
    /// sprites.
    /// </summary>
    public void SetSprite(string color)
    {
        bool selected = color.ToLower().Contains("selected");

        GetComponent<Image>().sprite = selected ? blueSelected : blue;
    }

}
