/*
 * Bomber variant of Fish, which can drop bombs into three lanes. Start arms a 2.5 second timer and
 * fires "Attack" when the fish jumps. SetupBomb spawns a BomberBomb in a lane from _FindLane,
 * records it both here and in the obstacle manager, and parents it under the bomb container. It
 * may then spawn a second bomb.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class FishBomber : Fish
{
	public Animator fishAnimator;

	public GameObject bombSource;

	/// <summary>
	/// Compared against a 0 to 100 roll with &lt;=, so the default of 10 succeeds on 11 of 101
	/// values.
	/// </summary>
	public int secondBombSpawnChance = 10;

	private Lanes lanes;

	private float timer;
	private float timerThreshold = 2.5f;

	private bool startTimer;
	
	/// <summary>
	/// Every bomb this fish has spawned; _FindLane reads it to avoid stacking lanes.
	/// </summary>
	private List<BomberBomb> bombs = new List<BomberBomb>();

	public enum Lanes
	{
		Left = 0,
		Middle = 1,
		Right = 2,
	}

	protected override void Start ()
	{
		base.Start();

		if (animator.GetInteger("FishDifficulty") == 1)
		{
			startTimer = true;
		}

		SetFishAnimation();
	}

	private void Update ()
	{
		if (startTimer)
		{
			timer += Time.deltaTime;
			// The timer runs once for 2.5 seconds and then disarms itself.
			if (timer >= timerThreshold)
			{
				startTimer = false;
				timer = 0f;
			}
		}
	}

	private void SetFishAnimation ()
	{
		if (animator.GetInteger("FishDifficulty") == 1)
		{
			fishAnimator.SetTrigger("Attack");
		}
	}

	private void SetupBomb ()
	{
		lanes = _FindLane();
		
		BomberBomb bomb = Instantiate(bombSource).GetComponent<BomberBomb>();
		bomb.Set(lanes);
		bombs.Add(bomb);
		PlayGlobal.obstacleManager.bombs.Add(bomb);
		bomb.transform.parent = PlayGlobal.obstacleManager.bombContainer.transform;
		
		int secondBombChance = UnityEngine.Random.Range(0, 101);
		if (secondBombChance <= secondBombSpawnChance)
		{
			SetupSecondBomb();
		}
	}

	private void SetupSecondBomb ()
	{
		lanes = _FindLane();
		
		BomberBomb bomb = Instantiate(bombSource).GetComponent<BomberBomb>();
		bomb.Set(lanes);
		bombs.Add(bomb);
		PlayGlobal.obstacleManager.bombs.Add(bomb);
		bomb.transform.parent = PlayGlobal.obstacleManager.bombContainer.transform;
	
		int secondBombSpawnChance = UnityEngine.Random.Range(0, 101);
	}

	/// <summary>
	/// Builds a candidate list with one entry for each pair of lane and existing bomb that allows
	/// it. A bomb in Left or Right allows only Middle, and a bomb in Middle allows Left and Right.
	/// With bombs in Left and Middle, the list is Left, Middle, Right. With no bombs, every lane is
	/// listed once.
	/// </summary>
	private Lanes _FindLane ()
	{
		Lanes chosenLane = Lanes.Left;
		
		List<int> availableLanes = new List<int>();
		
		// GetNames counts the three Lanes values, so l runs 0, 1, 2.
		for (int l = 0; l < Enum.GetNames(typeof(Lanes)).Length; l++)
		{
			if (bombs.Count > 0)
			{
				for (int i = 0; i < bombs.Count; i++)
				{
					if (bombs[i].lane == Lanes.Left)
					{
						if (l != (int)bombs[i].lane && l != (int)Lanes.Right)
						{
							availableLanes.Add(l);
						}
					}
					else if (bombs[i].lane == Lanes.Right)
					{
						if (l != (int)bombs[i].lane && l != (int)Lanes.Left)
						{
							availableLanes.Add(l);
						}
					}
					else
					{
						if (l != (int)bombs[i].lane)
						{
							availableLanes.Add(l);
						}
					}
				}
			}
			else
			{
				availableLanes.Add(l);
			}
		}

		// Any existing bomb adds at least one entry, so the Left default applies only when the
		// list is empty.
		if (availableLanes.Count > 0)
		{
			chosenLane = (Lanes)availableLanes[UnityEngine.Random.Range(0, availableLanes.Count)];
		}

		return chosenLane;
	}

	private void PlayWindUpSFX ()
	{
		GlobalReference.audio.PlayClip("FISH BOMBER WIND UP", "FISH");
	}

	private void PlayJumpSFX ()
	{
		GlobalReference.audio.PlayClip("FISH BOMBER JUMP", "FISH");
	}

	private void PlayFallSFX ()
	{
		GlobalReference.audio.PlayClip("FISH BOMBER FALL", "FISH");
	}

	protected override void Event_Paused (object pParam)
	{
		base.Event_Paused(pParam);
		
		bool isPaused = (bool)pParam;
		if (isPaused)
		{
			fishAnimator.speed = 0;
		}
		else
		{
			fishAnimator.speed = 1;
		}
	}
}
