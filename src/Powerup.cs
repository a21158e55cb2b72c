/*
 * A slow-motion pickup that starts 6 units above or below the centre, chosen at random, with a
 * vertical speed of 3 toward the centre. When an orange player ball hits it, the game slows for 5.
 * Any other colour ends the game. Either way the camera shakes, particles spawn and the pickup
 * destroys itself.
 */
using UnityEngine;

public class Powerup : Collectables {

    public string powerupType;
    public Sprite slowMoSprite;
    public GameObject collisionParticlesOrange;

    // Use this for initialization
    void Start()
    {
        powerupType = "slowMo";
        spriteRenderer.sprite = slowMoSprite;

        // A value at or below 0.5 picks the top, giving roughly even odds.
        float random = Random.Range(0f, 1f);
        transform.position = new Vector3(0, random <= 0.5f ? 6 : -6);
        side = transform.position.y > 0 ? "up" : "down";

        if (side.Equals("down"))
        {
            transform.eulerAngles = new Vector3(0, 0, 180);
        }

        speedx = 0f;
        speedy = side.Equals("up") ? -3f : 3f;

        accelerate();
    }

    //Unterscheidung ob orange, powerup? bzw ob ball orange oder blau ist
    private void OnCollisionEnter2D(Collision2D col)
    {
        PlayerBall playerBall = col.gameObject.GetComponent<PlayerBall>();
        if (playerBall != null)
        {
            if (playerBall.color.Equals("orange"))
            {
                soundManager.PlayCollisionSound("sound_slowMotion");
                gameManager.SlowMotion(5);
            }
            else
            {
                soundManager.PlayGameOverSound();
                gameManager.GameOver(false, false);
            }

            mainCam.ShakeCamera(0.5f, 0.03f);
            Instantiate(collisionParticlesOrange, col.contacts[0].point, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
