/*
 * Dialog that offers to continue a run after a rewarded video. The save button requests the video.
 * A finished video marks the player saved and closes the dialog; a failed one opens the
 * unavailable notice. However the dialog closes, Closed passes the saved flag to the level.
 */
using UnityEngine;

public class PlayDialogs_SaveMe : Dialog
{
	public GameUIButtonScaleDown buttonSave;
	public GameUIButtonScaleDown buttonClose;

	/// <summary>
	/// Stays false if the dialog is closed with the close button or without a finished video.
	/// </summary>
	private bool saved;

	public override void Closed()
	{
		base.Closed();

		// Runs for every close, so the level hears about both outcomes here.
		PlayGlobal.level.SavePlayer(saved);
	}

	/* EVENT */

	protected override void Events_Set()
	{
		base.Events_Set();

		buttonSave.__released += Event_Button_Save;
		buttonClose.__released += Event_Button_Close;
	}

	protected override void Events_Clear()
	{
		base.Events_Clear();

		buttonSave.__released -= Event_Button_Save;
		buttonClose.__released -= Event_Button_Close;
	}

	private void Event_Button_Save(GameObject pCaller)
	{
		GlobalReference.videoAds.ShowVideo(VideoAdManager.AdType.Reward, Event_VideoAd_Completed);
	}

	private void Event_Button_Close(GameObject pCaller)
	{
		Close();
	}

	private void Event_VideoAd_Completed(bool pSuccess)
	{
		if (pSuccess)
		{
			saved = true;
			Analytics.savesUsedThisSession++;
			Close();
		}
		else
		{
			PlayGlobal.dialogs.Open("VIDEO UNAVAILABLE");
		}
	}
}
