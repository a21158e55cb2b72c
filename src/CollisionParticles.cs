/*
 * Removes its own game object two seconds after starting.
 */
using UnityEngine;

public class CollisionParticles : MonoBehaviour
{

    void Start()
    {
        Invoke("Destroy", 2f);
    }

    void Update()
    {

    }

    void Destroy()
    {
        Destroy(this.gameObject);
    }
}
