/*
 * Spawns particle and animation prefabs for gameplay events, choosing them by color name and
 * ComboManager's current multiplier. Collect covers hits, CollectComboItem covers combo items,
 * SpawnComboPopUp shows the multiplier text with a radial burst, and IncreaseCombo and ResetCombo
 * switch RhythmBallSpawner's particles on and off. Several spawned objects are kept across scene
 * loads with DontDestroyOnLoad.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{

    public GameObject comboParticlesBlue;
    public GameObject comboParticlesOrange;
    public GameObject comboParticlesWrong;

    public GameObject SuperComboParticlesBlue;
    public GameObject SuperComboParticlesOrange;

    public GameObject ComboText;

    public GameObject ComboEffect1;
    public GameObject ComboEffect2;

    public GameObject collisionParticlesBlue;
    public GameObject collisionParticlesOrange;

    public GameObject explosionParticles;

    public GameObject radialExplosion;

    public GameObject superParticlesBlue;
    public GameObject superParticlesOrange;

    public GameObject collisionParticlesBlue_2;
    public GameObject collisionParticlesOrange_2;

    private bool gameOver;

    private ComboManager comboManager;

    // Start is called before the first frame update
    void Start()
    {
        // Collect reads comboManager, so it must not run before this Start.
        this.comboManager = FindObjectOfType<ComboManager>();
    }

    public void Collect(string color, Vector3 pos, bool superBeat)
    {
        // An "Explosion" skips the combo effect and super-beat branch, and later gets
        // explosionParticles because it is neither blue nor orange.
        bool notExplosion = !color.Equals("Explosion");
        int multiplier = comboManager.multiplier;

        if (notExplosion)
        {
            // With multiplier 2 the combo circle plays and the single particle set spawns; with 3
            // the second set and a radial explosion spawn instead.
            if (multiplier > 1)
            {
                ComboEffect(multiplier, color);
            }

            if (superBeat)
            {
                SuperBeat(color, pos);
                // A super beat shows only its super particles and skips the ordinary ones.
                return;
            }
        }

        if (multiplier > 2)
        {
            SpawnParticles(multiplier, color, pos);
        } else
        {
            SpawnParticles(color, pos);
        }
    }

    public void CollectComboItem(string color, bool super, Vector3 pos)
    {
        if (super)
        {
            GameObject particles = color.Equals("blue") ? SuperComboParticlesBlue : SuperComboParticlesOrange;
            Instantiate(particles, pos, Quaternion.identity);
        }
        else
        {
            GameObject particles = color.Equals("blue") ? comboParticlesBlue : comboParticlesOrange;
            Instantiate(particles, pos, Quaternion.identity);
        }
    }

    public void SpawnComboPopUp(string color, Vector3 pos, int multiplier)
    {
        GameObject comboPopUp = Instantiate(ComboText, pos, Quaternion.identity);
        comboPopUp.GetComponent<ComboPopUp>().PopUp(multiplier);

        GameObject explosion = Instantiate(radialExplosion, pos, Quaternion.identity);
        explosion.GetComponent<ColorAnimation>().StartAnimation(color);
    }

    public void IncreaseCombo(int multiplier)
    {
        // Only a multiplier of exactly 3 starts the spawner's particles; other values do nothing
        // here.
        if (multiplier == 3)
        {
            FindObjectOfType<RhythmBallSpawner>().SpawnParticles();
        }
    }

    public void ResetCombo()
    {
        FindObjectOfType<RhythmBallSpawner>().StopParticles();
    }

    public void SpawnParticles(string color, Vector3 pos)
    {
        // Blue and orange pick their own particles; any other name gets explosionParticles.
        GameObject particles = Instantiate(color.Equals("blue") ? collisionParticlesBlue : color.Equals("orange") ? collisionParticlesOrange : explosionParticles, pos, Quaternion.identity);
        DontDestroyOnLoad(particles);
    }

    private void SpawnParticles(int multiplier, string color, Vector3 pos)
    {
        GameObject particles = Instantiate(color.Equals("blue") ? collisionParticlesBlue_2 : color.Equals("orange") ? collisionParticlesOrange_2 : explosionParticles, pos, Quaternion.identity);
        DontDestroyOnLoad(particles);

        GameObject explosion = Instantiate(radialExplosion, pos, Quaternion.identity);
        explosion.GetComponent<ColorAnimation>().StartAnimation(color);
    }

    private void SuperBeat(string color, Vector3 pos)
    {
        // Names other than blue or orange spawn nothing.
        if (color.Equals("blue"))
        {
            Instantiate(superParticlesBlue, pos, Quaternion.identity);
        } else if (color.Equals("orange"))
        {
            Instantiate(superParticlesOrange, pos, Quaternion.identity);
        }
    }

    private void ComboEffect(int multiplier, string color)
    {
        // Spawned at the prefab's own position, not at the hit point.
        GameObject circle = Instantiate(ComboEffect1);
        circle.GetComponent<ColorAnimation>().StartAnimation(color);

        // Above 3 a lightning effect is added and lives for 3 seconds.
        if (multiplier > 3)
        {
            GameObject lightning = Instantiate(ComboEffect2);
            lightning.GetComponent<LightningEffect>().StartAnimation(color);
            DontDestroyOnLoad(lightning);
            Destroy(lightning, 3f);
        }
    }
}
