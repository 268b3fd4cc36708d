/*
 * Reward notice whose OK button opens the store through the GLOBAL TRANSITION dialog and whose
 * close button just closes it. Its private Events_Set is called from Start and Events_Clear from
 * OnDestroy, so handlers live for the object's lifetime rather than per opening.
 */
using UnityEngine;
using TMPro;


public class PlayDialogs_RewardEarned : Dialog
{
	//Events
	public GameUIButtonScaleDown			buttonOK					= null;
	public GameUIButtonScaleDown			buttonClose					= null;

	private void Start()
	{
		Events_Set();
	}

	private void OnDestroy()
	{
		Events_Clear();
	}

	/*
	 * EVENT -------------------------------------------------------------------------
	*/
	
	private void EVENT_BUTTON_COLLECT(GameObject pCaller)
	{
		// Flags the rewards manager that the store is being accessed before the transition opens
		// with MAP as back path.
		PlayGlobal.rewardsManager.AccessingStore = true;
		
		GlobalDialogs_Transition transitionDialog	= GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition;
		transitionDialog.SetStoreBackPath("MAP");
		Analytics.Submit_Event_WithoutValue("HUD/ NAVIGATION", "Nav/StoreSelected", "Reward Earned Dialog");
		Close();
	}

	private void EVENT_BUTTON_CANCEL(GameObject pCaller)
	{
		Close();

	}


	private void Events_Set()
	{
		//Event Buttons
		buttonOK				.__released		+= EVENT_BUTTON_COLLECT;
		buttonClose				.__released		+= EVENT_BUTTON_CANCEL;	
	}
	
	protected override void Events_Clear()
	{
		base.Events_Clear();

		buttonOK				.__released		-= EVENT_BUTTON_COLLECT;
		buttonClose				.__released		-= EVENT_BUTTON_CANCEL;

	}

	public override void Closed()
	{
		base.Closed();		
	}

}
