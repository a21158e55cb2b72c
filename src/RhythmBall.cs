/*
 * A pooled beat ball that the spawner resets, colours and launches toward the centre. On a hit by
 * a player ball it notifies RhythmManager. It then ends the game or collects the ball: collecting
 * plays effects, adds a point, starts the game if needed and applies a pending mode. Either way it
 * returns to the spawner and resets to a blue ball at the top, which stays still until Accelerate.
 */
using UnityEngine;

public class RhythmBall : Obstacles
{
    public Sprite ballBlue;
    public Sprite ballOrange;
    public GameObject ChildParticleSystem;

    private bool collisionActive;
    private bool superBeat = false;
    private string nextGameMode = string.Empty;

    public void Start()
    {
        StopParticles();
    }

    public void Reset(string side, string color, string nextGameMode)
    {
        IsActive = false;
        SetPosition(side, 1);
        SetSpeed(1);
        // Side spawns derive the angle from the position: "left" gives GetAngle -90, so z becomes
        // 90.
        angle = GetAngle();

        this.nextGameMode = nextGameMode;
        SetColor(color);

        transform.eulerAngles = new Vector3(0, 0, -angle);
    }

    public void Reset(int angle, string color, string nextGameMode)
    {
        IsActive = false;
        this.angle = angle;
        SetPosition(angle, 1);
        SetSpeed(1);

        this.nextGameMode = nextGameMode;
        SetColor(color);

        transform.eulerAngles = new Vector3(0, 0, -angle);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        PlayerBall playerBall = col.gameObject.GetComponent<PlayerBall>();
        // Asked on every contact, the shared CollisionManager returns true only for the first call
        // in its 0.05-second window.
        bool validCollision = FindObjectOfType<CollisionManager>().Collision();

        if (playerBall && !collisionActive)
        {
            collisionActive = true;
            // Further hits on this ball are ignored for one second, until Invoke calls
            // ActivateCollision.
            Invoke("ActivateCollision", 1f);
            FindObjectOfType<RhythmManager>().OnCollect();

            // && binds tighter than ||, so a wrong direction always ends the game, while a wrong
            // colour ends it only when validCollision is true.
            if (!DirectionsMatch() || playerBall.color != Color && validCollision)
            {
                GameOver(col.contacts[0].point);
            }
            else
            {
                Collect(col.contacts[0].point, validCollision);
            }

            RhythmBallSpawner spawner = FindObjectOfType<RhythmBallSpawner>();
            spawner.SetInactive(gameObject);
            Reset("up", "blue", string.Empty);
        }
    }

    public void SuperBeat()
    {
        superBeat = true;
    }

    public PlayerBall GetClosestBall()
    {
        // Picks the object tagged BlueBall or OrangeBall that is closest in vertical distance
        // only, within a limit of 100.
        float lowestDistance = 100;
        GameObject closestBall = null;

        GameObject[] ballsActive = { GameObject.FindGameObjectWithTag("BlueBall"), GameObject.FindGameObjectWithTag("OrangeBall") };
        foreach (GameObject ball in ballsActive)
        {
            float currentDistance = GetDistance(ball);
            if (currentDistance < lowestDistance)
            {
                lowestDistance = currentDistance;
                closestBall = ball;
            }
        }

        return closestBall.GetComponent<PlayerBall>();
        
    }

    float GetDistance(GameObject obj)
    {
        return Mathf.Abs(transform.position.y - obj.transform.position.y);
    }

    public void SetGameMode(string gamemode)
    {
        gameMode = gamemode;
    }

    public override void Explode()
    {
        EffectManager effectManager = FindObjectOfType<EffectManager>();

        effectManager.SpawnParticles(Color, transform.position);

        // Explode keeps this object for reuse, whereas ComboPowerup destroys itself.
        Reset("up", "blue", string.Empty);
    }

    public void StartParticles()
    {
        ChildParticleSystem.SetActive(true);
    }

    public void StopParticles()
    {
        ChildParticleSystem.SetActive(false);
    }

    private void ActivateCollision()
    {
        collisionActive = false;
    }

    private void SetColor(string color)
    {
        Color = color;
        spriteRenderer.sprite = color.Equals("blue") ? ballBlue : ballOrange;
        SetGlow(color);
        SetParticles(color);
    }

    private void SetGlow(string color)
    {
        SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer sr in spriteRenderers)
        {
            if (sr.tag.Equals("GlowSprite"))
            {
                // Any colour other than "blue" is treated as orange here, and also for the sprite
                // and the particles.
                sr.color = color.Equals("blue") ? Values.COLOR_CYAN_50 : Values.COLOR_ORANGE_50;
            }
        }
    }

    private void SetParticles(string color)
    {
        ParticleSystem.MainModule mainModule = ChildParticleSystem.GetComponent<ParticleSystem>().main;
        mainModule.startColor = color.Equals("blue") ? Values.COLOR_CYAN : Values.COLOR_ORANGE;
    }

    private void Collect(Vector3 pos, bool validCollision)
    {
        EffectManager effectManager = FindObjectOfType<EffectManager>();

        effectManager.Collect(Color, pos, superBeat);

        GameManager gameManager = FindObjectOfType<GameManager>();
        if (!gameManager.GameIsRunning && validCollision)
        {
            gameManager.StartGame();
        }

        superBeat = false;

        SetGameMode();
        GameState.getInstance().increaseScore();
    }

    private void GameOver(Vector3 pos)
    {
        EffectManager effectManager = FindObjectOfType<EffectManager>();
        effectManager.Collect("Explosion", pos, false);
        gameManager.GameOver(false, false);
    }

    private void SetGameMode()
    {
        GameModeManager gameModeManager = FindObjectOfType<GameModeManager>();
        if (nextGameMode != string.Empty)
        {
            // This check runs before increaseScore, so the first collect of a game goes through
            // UpdateGameMode and later ones through SetGameMode.
            if (GameState.getInstance().getScore() >= 1)
            {
                gameModeManager.SetGameMode(nextGameMode);
            }
            else
            {
                gameModeManager.UpdateGameMode(nextGameMode);
            }
        }
    }
}
