/*
 * Attachable variant of Fish. A jumping fish triggers "Attack" on the separate fish animator, and
 * pause events freeze that animator as well.
 */
using UnityEngine;

public class FishAttachable : Fish
{
	public Animator fishAnimator;

	protected override void Start ()
	{
		base.Start();

		SetAnimation();
	}

	private void SetAnimation ()
	{
		if (animator.GetInteger("FishDifficulty") == 1)
		{
			fishAnimator.SetTrigger("Attack");
		}
	}

	/// <summary>
	/// Runs the base pause logic, then mirrors the same speed onto fishAnimator.
	/// </summary>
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
