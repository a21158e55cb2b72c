/*
 * A single camera kept across scenes that shakes on request. ShakeCamera sets the timer and
 * strength; Update jitters the position while more than 0.1 seconds remain, eases back toward
 * startPos in the last 0.1 seconds, and snaps to startPos once the timer drops below zero.
 * StopShaking ends a shake immediately.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour
{
    private float shakeTimer;
    private float shakeAmount;
    private bool defaultPos;


    private Vector3 startPos;
    private Vector3 posDifference;

    public static MainCamera INSTANCE;

    void Start()
    {
        // A second MainCamera destroys itself so only INSTANCE stays.
        if (INSTANCE != null && INSTANCE != this)
        {
            Destroy(gameObject);
        }
        else
        {
            INSTANCE = this;
            DontDestroyOnLoad(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
        this.startPos = this.transform.position;
    }

    void Update()
    {
        if (shakeTimer >= 0)
        {
            shakeTimer -= Time.deltaTime;

            if (shakeTimer >= 0.1f)
            {
                // Offsets add to the current position, so jitter accumulates rather than staying
                // centred on startPos.
                Vector2 value = Random.insideUnitCircle * shakeAmount;
                this.transform.position = new Vector3(this.transform.position.x + value.x, this.transform.position.y + value.y, this.transform.position.z);
            }

            if (shakeTimer <= 0.1f)
            {
                balance();
            }

            // defaultPos makes the snap back happen once per shake.
            if (shakeTimer < 0 && !defaultPos)
            {
                this.transform.position = startPos;
                defaultPos = true;
            }
        }
    }

    public void ShakeCamera(float time, float amount)
    {
        this.shakeTimer = time;
        this.shakeAmount = amount;
        this.defaultPos = false;
    }

    public void StopShaking()
    {
        this.shakeTimer = 0;
        this.shakeAmount = 0f;
        this.transform.position = startPos;
        this.defaultPos = true;
    }

    private void balance()
    {
        posDifference = startPos - transform.position;
        // Closes 16.6% of the gap each frame, so a 1 unit offset shrinks to 0.834 after one frame.
        transform.position = transform.position + posDifference * 0.166f;
    }
}
