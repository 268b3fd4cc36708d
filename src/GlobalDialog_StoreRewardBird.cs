/*
 * Dialog with a single private helper that plays the currency success sound on the SFX channel.
 */
#region Standard


#endregion

#region Unity

using UnityEngine;

#endregion

public class GlobalDialog_StoreRewardBird : Dialog 
{
	#region Unity

	private void Awake()
	{

	}
	
	private void OnDestroy()
	{
	}

	#endregion

	#region Methods

	private void PlaySuccessSFX()
	{
		GlobalReference.audio.PlayClip("GAME OVER CURRENCY SUCCESS", "SFX");
	}

	#endregion



}
