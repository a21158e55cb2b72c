/*
 * A collectible that flies inward and, when a player ball touches it, sets the combo multiplier to
 * a value chosen at spawn. Spawn places and aims it, picks a tier above the current multiplier,
 * then starts it moving. Collect passes the value to ComboManager, hands the object back to the
 * spawner and destroys it with particles.
 */
using UnityEngine;

public class ComboPowerup : Obstacles {

    public SpriteRenderer multiplicatorSpriteRenderer;
    public Sprite[] multiplicatorSprites;
    public GameObject ChildParticleSystem;

    bool superBeat = false;
    int multiplier;

    public void Start()
    {
        StopParticles();
    }

    public void Spawn(string side)
    {
        SetPosition(side, 0.925f);
        // SetSpeed scales with distance from the centre. Starting at 0.925 of the radius, the
        // factor 1.081081081 (1/0.925) gives the same speed as a ball spawned at the full radius.
        SetSpeed(1.081081081f);
        SetCombo();
        SetParticles("blue");
        StartParticles();
        Accelerate();
    }

    /// <summary>
    /// This overload, unlike the side overload, neither colours nor starts the particles.
    /// </summary>
    public void Spawn(int angle)
    {
        this.angle = angle;
        SetPosition(angle, 0.925f);
        SetSpeed(1.081081081f);
        SetCombo();
        Accelerate();
    }

    public override void Explode()
    {
        EffectManager effectManager = FindObjectOfType<EffectManager>();

        effectManager.SpawnParticles("blue", transform.position);

        Destroy(ChildParticleSystem);

        Destroy(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        PlayerBall playerBall = col.gameObject.GetComponent<PlayerBall>();
        if (playerBall)
        {
            Collect(col.contacts[0].point);
        }
    }

    private void SetCombo()
    {
        ComboManager comboManager = FindObjectOfType<ComboManager>();
        int currentCombo = comboManager.multiplier;

        int newCombo;
        // Tiers: multiplier 1 to 3 gives 4, 4 to 6 gives 6, 7 to 8 gives 8. Since newCombo - 2
        // indexes the sprites, the array needs at least 7 entries.
        if (currentCombo > 6)
        {
            newCombo = 8;
        }
        else if (currentCombo > 3)
        {
            newCombo = 6;
        }
        else
        {
            newCombo = 4;
        }

        multiplicatorSpriteRenderer.sprite = multiplicatorSprites[newCombo - 2];
        multiplier = newCombo;
    }

    private void Collect(Vector3 pos)
    {
        RhythmBallSpawner spawner = FindObjectOfType<RhythmBallSpawner>();
        ComboManager comboManager = FindObjectOfType<ComboManager>();
        comboManager.SetCombo(multiplier, pos);
        spawner.SetInactive(gameObject);
        Explode();
    }

    private void SetParticles(string color)
    {
        ParticleSystem.MainModule mainModule = ChildParticleSystem.GetComponent<ParticleSystem>().main;
        mainModule.startColor = color.Equals("blue") ? Values.COLOR_CYAN : Values.COLOR_ORANGE;
    }

    public void StartParticles()
    {
        ChildParticleSystem.SetActive(true);
    }

    public void StopParticles()
    {
        ChildParticleSystem.SetActive(false);
    }
}
