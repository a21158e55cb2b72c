/*
 * Declares spawner state for balls and power-ups, with spawn count, delay bounds, growth factor
 * and frequency, but no behavior.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallSpawner : MonoBehaviour {

	int ballID;
	List<GameObject> balls;
	GameManager gameManager;
	string gameMode;
	public float spawnedBalls = 0f;

	float increasementFactor = 1.125f;

	float extraDelay = 0f;
	float minDelay;
	float maxDelay;
	public float spawnFrequency = 1.2f;

	public GameObject ball;
	public GameObject powerUp;

}
