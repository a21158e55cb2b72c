 /*
  * Marks a player ball with the colour that obstacles check on contact.
  */
 using UnityEngine;

public class PlayerBall : MonoBehaviour {

    public string color;
}
