/*
 * Assassin variant of Fish. It triggers "Attack" on its own animator when the base roll made it
 * jump, and it pauses that animator along with the main one.
 */
using UnityEngine;

public class FishAssassin : Fish
{
	public Animator assassinAnimator;

	protected override void Start ()
	{
		base.Start();
		
		SetAnimation();
	}

	private void SetAnimation ()
	{
		if (animator.GetInteger("FishDifficulty") == 1)
		{
			assassinAnimator.SetTrigger("Attack");
		}
	}

	/// <summary>
	/// Calls the base handler first so that both animators stop or resume together.
	/// </summary>
	protected override void Event_Paused (object pParam)
	{
		base.Event_Paused(pParam);
		
		bool isPaused = (bool)pParam;
		if (isPaused)
		{
			assassinAnimator.speed = 0;
		}
		else
		{
			assassinAnimator.speed = 1;
		}
	}
}
