/*
 * Base class for objects that travel from the edge straight to the centre. Awake caches the
 * managers and picks a sprite renderer. A subclass calls SetPosition (by side or angle), then
 * SetSpeed, then Accelerate, and Update then moves the object by a velocity fixed at spawn. The
 * direction string set with the position is what DirectionsMatch compares with
 * PlayerControl.direction.
 */
using UnityEngine;

public abstract class Obstacles : MonoBehaviour
{
    public string side;
    public string direction;
    public string gameMode;

    protected float speedX;
    protected float speedY;
    protected float speedMultiplicator;
    protected float angle;

    protected SoundManager soundManager;
    protected GameManager gameManager;
    protected SpriteRenderer spriteRenderer;
    protected MainCamera mainCam;
    protected PlayerControl playerControl;
    protected GameState gameState;
    protected RhythmBallSpawner spawner;

    public string Color { get; protected set; }
    public bool IsActive { get; protected set; }

    void Awake()
    {
        SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        // The first child renderer is used unless one is tagged BallSprite; if several are tagged,
        // the last one wins.
        spriteRenderer = spriteRenderers[0]; //Default can be set

        foreach (SpriteRenderer sprite in spriteRenderers)
        {
            if (sprite.tag.Equals("BallSprite"))
            {
                spriteRenderer = sprite;
            }
        }

        soundManager = FindObjectOfType<SoundManager>();
        gameManager = FindObjectOfType<GameManager>();
        mainCam = FindObjectOfType<MainCamera>();
        playerControl = FindObjectOfType<PlayerControl>();
        gameState = GameState.getInstance();
        spawner = FindObjectOfType<RhythmBallSpawner>();
        gameMode = GameModeManager.currentGameMode;

        IsActive = false;
    }

    void Update()
    {
          if (IsActive)
          {
            transform.position = transform.position + Vector3.up * speedY * Time.deltaTime;
            transform.position = transform.position + Vector3.right * speedX * Time.deltaTime;
          }
    }

    protected float GetSpeed()
    {
        return 0.35f;
    }

    protected float GetAngle()
    {
        // Converts the position to a clockwise angle from straight up: (1, 0) gives 90 - 0 = 90,
        // and (0, -1) gives 90 - (-90) = 180.
        return 90 - Mathf.Atan2(transform.position.y, transform.position.x) / Mathf.PI * 180;
    }

    protected bool DirectionsMatch()
    {
        // This is a mismatch only when both directions are axis-aligned and different; "oblique"
        // on either side always counts as a match.
        bool result = playerControl.direction != direction && direction != "oblique" && playerControl.direction != "oblique";

        return !result;
    }

    protected void SetSpeed(float factor)
    {
        speedMultiplicator = GetSpeed();

        // Velocity points at the origin and scales with the starting distance, so objects with the
        // same factor reach the centre in the same time. From (0, 4), speedY = -4 * 0.35 * 0.85 =
        // -1.19 per second.
        speedX = -transform.position.x * speedMultiplicator * factor * 0.85f;
        speedY = -transform.position.y * speedMultiplicator * factor * 0.85f;
    }

    protected void SetPosition(string side, float factor)
    {
        switch (side)
        {
            case "up":
                transform.position = new Vector3(0, Values.INGAME_MINRADIUS * factor);
                direction = "vertical";
                break;
            case "right":
                transform.position = new Vector3(Values.INGAME_MINRADIUS * factor, 0);
                direction = "horizontal";
                break;
            case "down":
                transform.position = new Vector3(0, -Values.INGAME_MINRADIUS * factor);
                direction = "vertical";
                break;
            case "left":
                transform.position = new Vector3(-Values.INGAME_MINRADIUS * factor, 0);
                direction = "horizontal";
                break;
            // An unknown side puts the object at the centre, so SetSpeed then yields zero
            // velocity.
            default:
                transform.position = new Vector3(0, 0);
                direction = "oblique";
                break;
        }
    }

    protected void SetPosition(int angle, float factor)
    {
        //Convert angle to radiant; Get x and y pos with sine and cosine
        float yPos = Mathf.Sin((90-angle) * Mathf.Deg2Rad) * Values.INGAME_MINRADIUS * factor;
        // Angle 0 is straight up and grows clockwise, matching GetAngle: angle 90 gives
        // (Values.INGAME_MINRADIUS * factor, 0).
        float xPos = Mathf.Cos((90-angle) * Mathf.Deg2Rad) * Values.INGAME_MINRADIUS * factor;

        transform.position = new Vector3(xPos, yPos);

        direction = "oblique";
    }

    public void Accelerate()
    {
        IsActive = true;
    }

    //Set by child class
    public abstract void Explode();
}
