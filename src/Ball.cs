/*
 * Ball extends Collectables with a color, two sprites, direction, angle, game mode and speed
 * settings with starting values.
 */
using UnityEngine;

public class Ball : Collectables
{
    /// <summary>
    /// Only Ball itself can set Color.
    /// </summary>
    public string Color { get; private set; }

    public Sprite ballBlue;
    public Sprite ballOrange;

    public string direction;
    public float angle;
    bool collisionActive;
    public string gameMode;

    private float speedMultiplicator = 0.05f;
    private float speedMultiplicatorCopy = 0.05f;
    private float increasingFactor = 2.5f;
}
