/*
 * Driller variant of Fish. When the base roll makes it jump, it fires "Attack" and picks an attack
 * type by weighted chance. The choice goes to the driller animator's "AttackType" integer, and
 * that animator also follows pause events.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishDriller : Fish
{
	public Animator drillerAnimator;

	/// <summary>
	/// Relative weights, not percentages: with 100, 50 and 25 the shares are 100/175, 50/175 and
	/// 25/175.
	/// </summary>
	public int Attack1Chance = 100;
	public int Attack2Chance = 50;
	public int Attack3Chance = 25;

	protected override void Start ()
	{
		base.Start();
		
		SetAnimation();
	}

	private void SetAnimation ()
	{
		if (animator.GetInteger("FishDifficulty") == 1)
		{
			drillerAnimator.SetTrigger("Attack");

			SetAttackDifficulty();
		}
	}

	/// <summary>
	/// Scales a 0 to 1 roll by the weight total and finds the band it falls in. With the defaults,
	/// a roll of 120 lies in 100 to 150, which gives attack 2.
	/// </summary>
	private void SetAttackDifficulty ()
	{
		int goodAttack = 0;
		
		float randomValue;
		
		float totalChance = 0;
		float currentSpot = 0;
		
		List<float> attacks = new List<float>();
		attacks.Add(Attack1Chance);
		attacks.Add(Attack2Chance);
		attacks.Add(Attack3Chance);
		
		for (int i = 0; i < attacks.Count; i++)
		{
			totalChance += attacks[i];
		}
		
		randomValue = UnityEngine.Random.value;
		randomValue *= totalChance;
		
		// If Random.value is exactly 1, or all weights are 0, no band matches and AttackType stays
		// 0.
		for (int i = 0; i < attacks.Count; i++)
		{
			if (randomValue >= currentSpot && randomValue < currentSpot + attacks[i])
			{
				goodAttack = i + 1;
				break;
			}
			
			currentSpot += attacks[i];
		}
		drillerAnimator.SetInteger("AttackType", goodAttack);
	}

	protected override void Event_Paused (object pParam)
	{
		base.Event_Paused(pParam);
		
		bool isPaused = (bool)pParam;
		if (isPaused)
		{
			drillerAnimator.speed = 0;
		}
		else
		{
			drillerAnimator.speed = 1;
		}
	}
}
