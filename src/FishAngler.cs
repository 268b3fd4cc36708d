/*
 * Angler variant of Fish. When the base roll makes the fish jump, it fires "Attack" on a second
 * animator that carries the angler's lure. Pausing freezes that animator together with the base
 * one.
 */
using UnityEngine;

public class FishAngler : Fish
{
	public Animator anglerAnimator;
	public Transform attackTransform;

	protected override void Start ()
	{
		base.Start();

		SetAngerAnimation();
	}

	private void SetAngerAnimation ()
	{
		// FishDifficulty is 1 here only when base Start set it for a jumping fish.
		if (animator.GetInteger("FishDifficulty") == 1)
		{
			anglerAnimator.SetTrigger("Attack");
		}
	}

	private void PlaySplashInSFX()
	{
		GlobalReference.audio.PlayClip("FISH ANGLER SPLASH IN", "FISH");
	}

	private void PlaySplashOutSFX()
	{
		GlobalReference.audio.PlayClip("FISH ANGLER SPLASH OUT", "FISH");
	}

	/// <summary>
	/// The base call freezes the main animator, and the lines below do the same for the angler
	/// animator.
	/// </summary>
	protected override void Event_Paused (object pParam)
	{
		base.Event_Paused(pParam);
		
		bool isPaused = (bool)pParam;
		if (isPaused)
		{
			anglerAnimator.speed = 0;
		}
		else
		{
			anglerAnimator.speed = 1;
		}
	}
}
