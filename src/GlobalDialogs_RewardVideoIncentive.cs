/*
 * Offers a reward video and reports the result. Yes starts a reward video. Its callback either
 * unlocks the reward costume and swaps the buttons for Collect, or sets triedAndFailed and
 * relabels the buttons for a retry. Collect opens the store's costume page through the transition
 * dialog, with MAP as the back path. Closing records that the dialog was shown and saves, unless
 * the last attempt failed.
 */
using UnityEngine;
using TMPro;

public class GlobalDialogs_RewardVideoIncentive : Dialog
{
	public InputColliderTouchButton buttonCollect;
	public InputColliderTouchButton buttonYes;
	public InputColliderTouchButton buttonNo;

	public TextMeshPro textTitle;
	public TextMeshPro textDescription;
	public TextMeshPro textButtonYes;
	public TextMeshPro textButtonNo;

	/// <summary>
	/// Set by the video callback; while it is true, Closed skips marking the dialog as shown and
	/// skips the save.
	/// </summary>
	bool triedAndFailed = false;

	#region functions

	public override void Open()
	{
		base.Open ();

		PlayGlobal.GameNotificationManager.RewardIncentiveDialogInstance = gameObject;
	}


	public override void Opened()
	{
		base.Opened ();

		Analytics.Submit_Event_First_Occurence("ADVERTISING", "AdDisplayed_VideoLocation", "First Run - Reward Video Incentive", "AdDisplayed_VideoLocationFirst Run - Reward Video Incentive");
	}


	public override void Closed()
	{
		base.Closed ();

		if( triedAndFailed == false )
		{
			GlobalReference.data.player.rewardCostumeDialogShown = true;
			PlayGlobal.rewardsManager.AccessingStore = false;

			GlobalReference.data.Save ();
		}
	}


	void CloseDialog()
	{
		Close();
	}


	void EnableBackButton()
	{
		// Escape closes the dialog while its events are set; Events_Clear removes the same
		// binding.
		InputManager.Keys_Add( KeyCode.Escape, null, CloseDialog );
	}


	void DisableBackButton()
	{
		InputManager.Keys_Remove( KeyCode.Escape, null, CloseDialog );
	}

	#endregion


	#region events

	protected override void Events_Set ()
	{
		base.Events_Set();

		buttonCollect.__released += Event_Collect;
		buttonYes.__released += Event_Yes;
		buttonNo.__released += Event_No;

		EnableBackButton();
	}


	protected override void Events_Clear()
	{
		base.Events_Clear ();

		buttonCollect.__released -= Event_Collect;
		buttonYes.__released -= Event_Yes;
		buttonNo.__released -= Event_No;

		DisableBackButton();
	}


	void Event_Collect( GameObject pCaller )
	{
		// The transition needs its store settings before it reaches Opened, because Opened reads
		// them.
		GlobalDialogs_Transition transitionDialog = GlobalReference.dialogs.Open( "GLOBAL TRANSITION" ) as GlobalDialogs_Transition;
		transitionDialog.SetStoreBackPath( "MAP" );
		transitionDialog.SetStoreCostumesOpen ();

		Close ();
	}


	void Event_Yes( GameObject pCaller )
	{
		GlobalReference.videoAds.ShowVideo (VideoAdManager.AdType.Reward, Event_Video_Complete);
		PlayGlobal.rewardsManager.AccessingStore = false;

		Analytics.Submit_Event_First_Occurence ("ADVERTISING", "AdAccepted_VideoLocation", "First Run - Reward Video Incentive", string.Empty);
	}


	void Event_No( GameObject pCaller )
	{
		Analytics.Submit_Event_WithoutValue("ADVERTISING", "AdDeclined_VideoLocation", "First Run - Reward Video Incentive");

		Close ();
	}


	void Event_Video_Complete( bool pCompleted )
	{
		if( pCompleted )
		{
			// Reset on success so that a retry after a failure still lets Closed mark the dialog
			// and save.
			triedAndFailed = false;

			GlobalReference.data.player.rewardCostumeAvailable = true;

			buttonNo.gameObject.SetActive(false);
			buttonYes.gameObject.SetActive(false);
			buttonCollect.gameObject.SetActive(true);

			textTitle.text = "CONGRATS!";
			textDescription.text = "LET'S GO TRY THAT ON!";

			Analytics.Submit_Event_First_Occurence ("ADVERTISING", "AdCompleted_VideoLocation", "First Run - Reward Video Incentive", "AdCompleted_VideoLocationFirst Run - Reward Video Incentive");
		}
		else
		{
			// Yes stays wired to Event_Yes, so TRY AGAIN starts another video.
			triedAndFailed = true;

			textTitle.text = "UH OH...";
			textDescription.text = "THERE SEEMS TO BE AN ISSUE LOADING YOUR VIDEO... YOU CAN TRY AGAIN NOW OR LATER!";
			textButtonNo.text = "LATER";
			textButtonYes.text = "TRY AGAIN";
		}
	}

	#endregion
}
