/*
 * A combo obstacle, spawned with a color and either a side or an angle, pulses in scale on a
 * repeating timer. On first contact with a PlayerBall it reports the color and whether the beat
 * was right to ComboManager, marks itself inactive with the spawner and is destroyed. SetPosition,
 * SetSpeed, Accelerate, GetAngle, spawner and gameMode come from Obstacles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComboObstacles : Obstacles
{
    private ComboManager comboManager;
    private int bpm;
    bool collisionComplete;

    void Start()
    {
        this.comboManager = FindObjectOfType<ComboManager>();
        this.gameMode = GameModeManager.GetGameMode();
        bpm = Values.GetBPM(this.gameMode);

        // Beat fires every 0.5 seconds whatever bpm is; bpm only sets how many frames each pulse
        // takes.
        InvokeRepeating("Beat", 0f, 0.5f);
    }
    public void Spawn(string side, string color)
    {
        SetColor(color);
        SetPosition(side, 0.9f);
        SetAngle(side);
        SetSpeed(1.1111112f);
        this.angle = GetAngle();
        Accelerate();
    }

    public void Spawn(int angle, string color)
    {
        SetColor(color);
        this.angle = angle;
        SetPosition(angle, 0.9f);
        SetSpeed(1.1111112f);
        Accelerate();
    }

    /// <summary>
    /// Shows the non-super combo item particles where the obstacle is, then removes it.
    /// </summary>
    public override void Explode()
    {
        EffectManager effectManager = FindObjectOfType<EffectManager>();
        effectManager.CollectComboItem(Color, false, this.transform.position);

        Destroy(this.gameObject);
    }

    private void SetColor(string color)
    {
        UnityEngine.Color c;

        // Any color other than blue is treated as orange.
        if (color.Equals("blue"))
        {
            c = Values.COLOR_CYAN;
        } 
        else
        {
            c = Values.COLOR_ORANGE;
        }

        this.spriteRenderer.color = c;
        this.Color = color;
    }

    private void SetAngle(string side)
    {
        float rotate = 0f;

        if (side.Equals("down"))
        {
            // Only "down" flips the sprite; every other side keeps rotation 0.
            rotate = 180f;
        }

        this.transform.Rotate(new Vector3(0f, 0f, rotate));
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collisionComplete)
        {
            PlayerBall ball = collision.gameObject.GetComponent<PlayerBall>();
            if (ball != null)
            {

                // Set before reporting so a further contact during the same life cannot report the
                // combo twice.
                collisionComplete = true;

                bool colorsMatch = (this.Color == ball.color);
                // A right beat needs both the matching color and DirectionsMatch.
                bool rightBeat = colorsMatch && DirectionsMatch();

                comboManager.Combo(Color, rightBeat, this.transform.position);

                spawner.SetInactive(this.gameObject);
                Destroy(this.gameObject);
            }
        }
    }

    private void Beat()
    {
        StartCoroutine(ScaleUp(bpm));
    }

    IEnumerator ScaleUp(int bpm)
    {
        // Integer arithmetic: with bpm 120, 120/60 = 2, 60/2 = 30, halved to 15 frames, each
        // adding 0.05/15 to the scale.
        int frames = (60 / (bpm / 60)) / 2;
        float value = 0.05f / frames;
        for (int i = 0; i < frames; i++)
        {
            this.transform.localScale += Vector3.one * value;
            yield return null;
        }

        // ScaleDown runs only after growth ends and removes the same 0.05, so each pulse returns
        // to the starting scale.
        StartCoroutine(ScaleDown(bpm));
    }

    IEnumerator ScaleDown(int bpm)
    {
        int frames = (60 / (bpm / 60)) / 2;
        float value = 0.05f / frames;
        for (int i = 0; i < frames; i++)
        {
            this.transform.localScale -= Vector3.one * value;
            yield return null;
        }
    }
}
