/*
 * Serializable difficulty settings for a level. FindThreshold rolls a spawn threshold inside
 * spawnCaps, and timer holds runtime state hidden from the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelDifficulty
{
	public string name;
	public Range spawnCaps;
	public float coinMovementSpeed;
	public float distanceDifficultyTrigger;
	public List<Obstacles> obstacles;

	[HideInInspector]
	public float timer;
	[HideInInspector]
	public float spawnThreshold;

	public void FindThreshold()
	{
		// Uses min and max, so the roll works even if the range was entered reversed.
		spawnThreshold = Random.Range(spawnCaps.min, spawnCaps.max);
	}
}
