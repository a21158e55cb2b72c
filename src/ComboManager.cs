/*
 * Tracks a streak of matching catches and turns it into a score multiplier from 1 to 8, and has
 * the scene's EffectManager show particles, pop-ups and multiplier changes. Combo is called once
 * per catch: a match extends the streak, and a miss resets it and records the best streak.
 * SetCombo lets a powerup set the multiplier directly.
 */
using UnityEngine;

public class ComboManager : MonoBehaviour
{
    public int multiplier = 1;

    private int combo = 0;
    private int bestCombo = 0;

    private EffectManager effectManager;

    public void Start()
    {
        effectManager = FindObjectOfType<EffectManager>();
    }

    // This object is kept from the splash scene, where Start runs before any EffectManager exists;
    // each game scene brings its own.
    void OnLevelWasLoaded(int level)
    {
        effectManager = FindObjectOfType<EffectManager>();
    }

    public void Combo(string color, bool match, Vector3 pos)
    {
        if(match)
        {
            combo++;
            // The multiplier steps up at streak 5 and then at every multiple of 10; starting from
            // 1, streaks 5, 10 and 20 give 2, 3 and 4. Every other match only spawns normal
            // particles.
            if (combo == 5 || (combo != 0 && combo % 10 == 0))
            {
                SpawnParticles(color, true, pos);
                IncreaseCombo(color, pos);
            }
            else
            {
                SpawnParticles(color, false, pos);
            }
        }
        else
        {
            ResetCombo(pos);
        }
    }

    public void ResetCombo(Vector3 pos)
    {
        if(multiplier > 1)
        {
            // The red pop-up showing 1 appears only when a bonus multiplier is being lost.
            SpawnPopUp("red", pos, 1);
        }
        ResetCombo();

    }

    public void ResetCombo()
    {
        if (combo > bestCombo)
        {
            // bestCombo must be updated before the streak is cleared on the next line.
            bestCombo = combo;
        }
            combo = 0;
        if (multiplier > 1)
        {
            multiplier = 1;
            effectManager.ResetCombo();
        }    
    }

    public int GetBestCombo()
    {
        return bestCombo;
    }

    private void SpawnParticles(string color, bool super, Vector3 pos)
    {
        effectManager.CollectComboItem(color, super, pos);
    }

    private void SpawnPopUp(string color, Vector3 pos, int multiplier)
    {
        effectManager.SpawnComboPopUp(color, pos, multiplier);
    }

    private void IncreaseCombo(string color, Vector3 pos)
    {
        // The multiplier is capped at 8, and the pop-up still shows 8 once the cap is reached.
        multiplier = multiplier < 8 ? multiplier + 1 : multiplier;
        effectManager.IncreaseCombo(multiplier);
        SpawnPopUp(color, pos, multiplier);
    }

    public void SetCombo(int multiplier, Vector3 pos)
    {
        if (multiplier <= 8 && multiplier > 1)
        {
            this.multiplier = multiplier;
            effectManager.IncreaseCombo(multiplier);
            SpawnPopUp("blue", pos, multiplier);
        }
        else
        {
            Debug.LogError("INVALID MULTIPLIER");
        }
    }
}
