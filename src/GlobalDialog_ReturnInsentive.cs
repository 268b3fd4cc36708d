/*
 * Dialog for a return reward. Set fills in the message, shows the icon that matches the reward
 * type and spawns a particle effect at the marker. Collect credits the reward through player data,
 * plays the particles and closes the dialog. Set must run before Collect, because both the data
 * and the particles come from it.
 */
#region Standard


#endregion

#region Unity

using UnityEngine;

#endregion

public class GlobalDialog_ReturnInsentive : Dialog
{
	#region Inspector Vars

		public InputColliderTouchButton buttonCollect;
		public TMPro.TextMeshPro textMessage;
		public GameObject[] icons;

		public GameObject particlesSource;
		public Transform particlesMarker;

	#endregion

	#region Private Vars

		private DataReturnInsentive data;
		private GlobalDialog_ReturnInsentive_Particles particles;

	#endregion

	#region Public Methods

	public void Set (DataReturnInsentive pInsentive)
	{
		data = pInsentive;
		textMessage.text = data.collectMessage;

		for (int i = 0; i < icons.Length; i ++)
		{
			// Icons must follow the order of the reward type enum, because each icon's index is
			// compared with the enum's integer value.
			icons[i].SetActive((int) pInsentive.rewardType == i);
		}

		// The particles are a separate object, so they keep playing after the dialog closes;
		// Trigger then removes them after a delay.
		particles = GameObject.Instantiate(particlesSource).GetComponent<GlobalDialog_ReturnInsentive_Particles>();
		particles.transform.position = particlesMarker.position;

	}

	#endregion


	#region Events

	protected override void Events_Set()
	{
		base.Events_Set();

		buttonCollect.__released += Event_Collect;

	}

	protected override void Events_Clear()
	{
		base.Events_Clear();

		buttonCollect.__released -= Event_Collect;
	}

	private void Event_Collect (GameObject pCaller)
	{
		GlobalReference.data.player.ReturnInsentives_Collect(data);

		particles.Trigger();

		Close();
	}




	#endregion



}
