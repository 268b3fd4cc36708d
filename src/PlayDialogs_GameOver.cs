/*
 * Game-over dialog that subscribes seven buttons' release events to handlers in Events_Set and
 * unsubscribes the same seven in Events_Clear. The handlers contain no statements, so a press does
 * nothing in this class. Open and Closed only call through to Dialog.
 */
using UnityEngine;

public class PlayDialogs_GameOver : Dialog
{
	/* UNSERIALIZED */

	/* BUTTON */

	public GameUIButtonScaleDown buttonAchievements;
	public GameUIButtonScaleDown buttonRatings;
	public GameUIButtonScaleDown buttonCharacterSelect;
	public GameUIButtonScaleDown buttonPlay;
	public GameUIButtonScaleDown buttonRemoveAds;
	public GameUIButtonScaleDown buttonConnectToFacebook;
	public GameUIButtonScaleDown buttonSettings;

	/* UNITY */

	/* DIALOG */
	
	public override void Open()
	{
		base.Open();
	}

	public override void Closed()
	{
		base.Closed();
	}

	/* BUTTONS */
	
	void SetButtonScale()
	{
	}
	
	/* EVENT */

	protected override void Events_Set()
	{
		base.Events_Set();

		// Events_Clear removes these same seven handlers. When adding a button, keep both lists in
		// step, or the handler stays attached and is added again on the next Events_Set, running
		// twice per release.
		buttonAchievements.__released += Event_Button_Achievements;
		buttonRatings.__released += Event_Button_Ratings;
		buttonCharacterSelect.__released += Event_Button_CharacterSelect;
		buttonPlay.__released += Event_Button_Play;
		buttonRemoveAds.__released += Event_Button_RemoveAds;
		buttonConnectToFacebook.__released += Event_Button_ConnectToFacebook;
		buttonSettings.__released += Event_Button_Settings;
	}
	
	protected override void Events_Clear()
	{
		base.Events_Clear();

		/* GET */
		
		buttonAchievements.__released -= Event_Button_Achievements;
		buttonRatings.__released -= Event_Button_Ratings;
		buttonCharacterSelect.__released -= Event_Button_CharacterSelect;
		buttonPlay.__released -= Event_Button_Play;
		buttonRemoveAds.__released -= Event_Button_RemoveAds;
		buttonConnectToFacebook.__released -= Event_Button_ConnectToFacebook;
		buttonSettings.__released -= Event_Button_Settings;
		
	}

	void Event_Button_Achievements(GameObject pCaller)
	{
	}

	void Event_Button_Ratings(GameObject pCaller)
	{
	}

	void Event_Button_CharacterSelect(GameObject pCaller)
	{
	}

	void Event_Button_Play(GameObject pCaller)
	{
	}

	void Event_Button_RemoveAds(GameObject pCaller)
	{
	}

	void Event_Button_ConnectToFacebook(GameObject pCaller)
	{
		
	}
	
	void Event_Button_Settings(GameObject pCaller)
	{
	}
}
