/*
 * Base for pickups that fly off once started. Awake caches its SpriteRenderer and scene objects
 * found by type, accelerate sets moving, and Update then moves the object by speedx and speedy
 * with both speeds compounding.
 */
using UnityEngine;

public abstract class Collectables : MonoBehaviour
{
    protected string side;
    protected bool moving;
    protected float speedx;
    protected float speedy;

    protected SpriteRenderer spriteRenderer;
    protected GameManager gameManager;
    protected MainCamera mainCam;
    protected PlayerControl playerControl;
    protected SoundManager soundManager;

    public void Awake()
    {
        this.playerControl = FindObjectOfType<PlayerControl>();
        soundManager = FindObjectOfType<SoundManager>();
        this.spriteRenderer = GetComponent<SpriteRenderer>();
        this.gameManager = FindObjectOfType<GameManager>();
        this.mainCam = FindObjectOfType<MainCamera>();
    }

    public void Update()
    {
        if (moving)
        {
            this.transform.position += Vector3.up * speedy * Time.deltaTime;
            this.transform.position += Vector3.right * speedx * Time.deltaTime;

            // Growth is 1.5% per frame rather than per second, so a speedx of 2 becomes 2.03 after
            // one frame, and higher frame rates accelerate faster.
            speedx += speedx * 0.015f;
            speedy += speedy * 0.015f;
        }
    }

    public void accelerate()
    {
        this.moving = true;
    }
}
