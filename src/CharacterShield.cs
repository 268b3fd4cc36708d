/*
 * Fires the shield's Hit and Death animator triggers, with a deactivate sound on death.
 * DeathAnimationComplete tells the booster manager to deactivate the shield.
 */
using UnityEngine;

public class CharacterShield : MonoBehaviour
{
	public Animator animator;

	public void PlayHitAnimation()
	{
		animator.SetTrigger("Hit");
	}

	public void PlayDeathAnimation()
	{
		animator.SetTrigger("Death");
		GlobalReference.audio.PlayClip("SHIELD DEACTIVATE", "BOOSTER");
	}

	private void DeathAnimationComplete()
	{
		GlobalReference.boosterManager.DeactivateShield();
	}
}
