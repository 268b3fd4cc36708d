/*
 * Electra variant of Fish. It fires "Attack" on its own animator when the base roll makes it jump,
 * and it freezes that animator on pause. It plays its charge clip on the SFX channel rather than
 * FISH.
 */
using UnityEngine;

public class FishElectra : Fish
{
	public Animator electraAnimator;

	protected override void Start ()
	{
		base.Start();

		SetElectraAnimation();
	}

	private void SetElectraAnimation ()
	{
		if (animator.GetInteger("FishDifficulty") == 1)
		{
			electraAnimator.SetTrigger("Attack");
		}
	}

	/// <summary>
	/// The base handler covers the main animator, and this override also sets electraAnimator to
	/// the same speed.
	/// </summary>
	protected override void Event_Paused (object pParam)
	{
		base.Event_Paused(pParam);
		
		bool isPaused = (bool)pParam;
		if (isPaused)
		{
			electraAnimator.speed = 0;
		}
		else
		{
			electraAnimator.speed = 1;
		}
	}

	private void PlayChargeSFX ()
	{
		GlobalReference.audio.PlayClip("FISH ELECTRA CHARGE", "SFX");
	}
}
