using System.Collections;
using UnityEngine;

public class CollisionManager : MonoBehaviour
{

    //Needed because of the near ball size on really high speed > 2 balls hit simultaneously
    private int activeCollisions = 0;

    public bool Collision()
    {
        if (activeCollisions == 0)
        {
            activeCollisions++;
            StartCoroutine(decreaseCollisions());
            return true;
        }
        else
        {
            return false;
        }
    }

    IEnumerator decreaseCollisions()
    {
        yield return new WaitForSeconds(0.05f);
        activeCollisions = 0;
    }
}
