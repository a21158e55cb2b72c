/*
 * On start keeps itself across scene loads, spawns two particle prefabs at its position, and
 * removes them and itself after three seconds.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public GameObject particles1;
    public GameObject particles2;

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        SpawnParticles();
        Invoke("Destroy", 3f);
    }

    void Update()
    {

    }

    private void SpawnParticles()
    {
        GameObject particlesObject = Instantiate(particles1, this.transform.position, Quaternion.identity);
        GameObject particlesObject2 = Instantiate(particles2, this.transform.position, Quaternion.identity);

        Destroy(particlesObject, 3);
        Destroy(particlesObject2, 3);
    }

    /// <summary>
    /// Reached by name through Invoke; the inner call resolves to Unity's Object.Destroy overload.
    /// </summary>
    private void Destroy()
    {
        Destroy(this.gameObject);
    }
}
