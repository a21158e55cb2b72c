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
    /// "blue", "orange" or "grey", each with an optional "Selected" suffix, picks the matching
    /// sprite.
    /// </summary>
    public void SetSprite(string color)
    {
        bool selected = color.ToLower().Contains("selected");

        GetComponent<Image>().sprite = color.StartsWith("orange") ? (selected ? orangeSelected : orange)
            : color.StartsWith("grey") ? (selected ? greySelected : grey)
            : (selected ? blueSelected : blue);
    }

}
