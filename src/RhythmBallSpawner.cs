/*
 * Keeps a fixed pool of 20 ball objects created on start and hands them out in rotation, while
 * combo obstacles and power-ups are instantiated fresh for each spawn. A spawn call resets the
 * next pooled ball for a side or an angle, can mark it as a super beat, sets it moving and records
 * it in activeBalls. SetInactive drops the oldest record of the matching kind, and GameOver
 * explodes every pooled ball and any combo items and power-ups still alive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class RhythmBallSpawner : MonoBehaviour
{
    private int ballID;
    public List<GameObject> balls;
    public List<GameObject> activeBalls;
    public List<GameObject> powerups;
    private List<GameObject> comboItems;
    private GameManager gameManager;

    private string gameMode;

    private bool particles;

    public GameObject ball;
    public GameObject comboItem;
    public GameObject powerUp;

    private void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        ballID = 0;
        // The capacity of 20 sets the pool size, and the fill loop and index wrap use Capacity
        // rather than Count.
        balls = new List<GameObject>(20);
        powerups = new List<GameObject>(1);
        activeBalls = new List<GameObject>(1);
        // The mode is read once here and passed to every pooled ball below.
        gameMode = GameModeManager.currentGameMode;

        for (var i = 0; i < balls.Capacity; i++)
        balls.Add(Instantiate(ball, transform.position, Quaternion.identity));

        foreach (var b in balls)
        {
            b.GetComponent<RhythmBall>().SetGameMode(gameMode);
            // Puts each pooled ball into a default state before any spawn.
            b.GetComponent<RhythmBall>().Reset("up", "blue", string.Empty);
        }

        comboItems = new List<GameObject>(0);
    }

    public void StartGame()
    {
       
    }

    public void SpawnBall(string side, string color, bool superBeat, string nextGameMode)
    {
        // Nothing is spawned while GameManager.Paused is set, which Buttons.Pause keeps in step
        // with its own pause state.
        if (!gameManager.Paused)
        {
            var activeBall = balls[ballID].GetComponent<RhythmBall>();
            activeBall.Reset(side, color, nextGameMode);
            if (superBeat)
            {
                activeBall.SuperBeat();
            }
            activeBall.Accelerate();
            activeBalls.Add(activeBall.gameObject);
            // Wraps ballID round the pool: after index 19 it goes back to 0, so the 21st spawn
            // reuses the first ball whether or not it is still in play.
            if (ballID < balls.Capacity - 1)
            {
                ballID++;
            }
            else
            {
                ballID = 0;
            }
        }
    }

    /// <summary>
    /// Same rotation as the side-based overload, with the ball placed by angle instead.
    /// </summary>
    public void SpawnBall(int angle, string color, bool superBeat, string nextGameMode)
    {
        if (!gameManager.Paused)
        {
            var activeBall = balls[ballID].GetComponent<RhythmBall>();
            activeBall.Reset(angle, color, nextGameMode);
            if (superBeat)
            {
                activeBall.SuperBeat();
            }
            activeBall.Accelerate();
            activeBalls.Add(activeBall.gameObject);
            if (ballID < balls.Capacity - 1)
            {
                ballID++;
            }
            else
            {
                ballID = 0;
            }
        }
    }

    public void SetInactive(GameObject obj)
    {
        // Removes the first entry of the list that matches obj's component, not obj itself, so
        // each call assumes items leave in the order they were spawned. An object with none of the
        // three components changes nothing.
        if (obj.GetComponent<ComboObstacles>())
        {
            comboItems.Remove(comboItems[0]);
        }
        else if (obj.GetComponent<RhythmBall>())
        {
          
                activeBalls.Remove(activeBalls[0]);

        }
        else if (obj.GetComponent<ComboPowerup>())
        {
            powerups.Remove(powerups[0]);
        }
    }

    public void SpawnComboItem(string side, string color)
    {
        // A new copy is created for each combo item, and its child obstacle is placed by side and
        // color.
        GameObject newItem = Instantiate(comboItem);
        newItem.GetComponentInChildren<ComboObstacles>().Spawn(side, color);
        comboItems.Add(newItem);
    }

    public void SpawnComboItem(int angle, string color)
    {
        GameObject newItem = Instantiate(comboItem);
        newItem.GetComponentInChildren<ComboObstacles>().Spawn(angle, color);
        comboItems.Add(newItem);
    }

    public void SpawnComboPowerup(string side)
    {
        GameObject newPowerUP = Instantiate(powerUp);
        newPowerUP.GetComponent<ComboPowerup>().Spawn(side);
        powerups.Add(newPowerUP);
    }

    public void SpawnComboPowerup(int angle)
    {
        GameObject newPowerUP = Instantiate(powerUp);
        newPowerUP.GetComponent<ComboPowerup>().Spawn(angle);
        powerups.Add(newPowerUP);
    }

    public void SpawnParticles()
    {
        foreach (var ball in balls)
        {
            ball.GetComponent<RhythmBall>().StartParticles();
        }
        particles = true;
    }

    public void StopParticles()
    {
        particles = false;

        foreach (var ball in balls)
        {
            ball.GetComponent<RhythmBall>().StopParticles();
        }
    }

    public void PauseGame()
    {
    }

    public void GameOver()
    {
        foreach (var ball in balls)
        {
            ball.GetComponent<RhythmBall>().Explode();
        }
        RemoveComboItems();
        RemovePowerUps();
    }

    public void RemoveComboItems()
    {
        // Entries whose objects are already destroyed test as false in Unity and are skipped.
        foreach (var comboItem in comboItems)
        {
            if(comboItem)
            comboItem.GetComponent<ComboObstacles>().Explode();
        }
    }

    public void RemovePowerUps()
    {
        foreach (var powerup in powerups)
        {
            // As with combo items, destroyed power-ups test as false and are skipped.
            if(powerup)
            powerup.GetComponent<ComboPowerup>().Explode();
        }
    }
}
