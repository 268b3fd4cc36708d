/*
 * Reward popup that shows how many coins were received. When opened it plays a text animation if
 * an Animation component is present, plays particles, and closes itself three seconds later.
 */
#region Standard


#endregion

#region Unity

using UnityEngine;

#endregion

public class GlobalDialog_RewardWatch : Dialog
{
	#region Inspector Vars

	public TMPro.TextMeshPro percent;

	public ParticleSystem paricles;

	#endregion

	#region Private Vars

	private Animation anim;

	#endregion


	public void Set(string pReward)
	{
		// Set("50") shows "RECEIVED 50 COINS!".
		percent.text = "RECEIVED " + pReward + " COINS!";
	}

	public override void Opened()
	{
		base.Opened();

		anim = GetComponent<Animation>();

		if (anim)
		{
			anim.Play("GlobalDialogs WatchReward Text");
		}

		paricles.Play();

		Global.instance.Wait(3, () =>
		{
			Close();
		});


	}
	
	public override void Close()
	{
		base.Close();
	}

	public override void Closed()
	{
		base.Closed();
	}


}
