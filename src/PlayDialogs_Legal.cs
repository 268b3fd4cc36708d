/*
 * Terms dialog that, on close, marks the terms as seen in PlayerPrefs and moves players who have
 * not reached character selection on to it.
 */
using UnityEngine;

public class PlayDialogs_Legal : Dialog
{
	/* UNSERIALIZED */

	/* BUTON */
	
	public GameUIButtonScaleDown buttonClose;

	/* UNITY */

	/* DIALOG */
	
	public override void Open()
	{
		base.Open();
	}

	public override void Closed()
	{
		base.Closed();
		
		// Only the key's presence matters. It is written and saved once, so closing the dialog
		// again leaves it unchanged.
		if (!PlayerPrefs.HasKey("TOS"))
		{
			PlayerPrefs.SetString ("TOS","TOS");
			PlayerPrefs.Save();
		}
		
		// Character select opens only while its PlayerPrefs key is absent.
		if (!PlayerPrefs.HasKey("CHARACTER SELECT"))
			PlayGlobal.dialogs.Open("CHARACTER SELECT");
	}

	/* BUTTONS */
	
	void SetButtonScale()
	{
	}
	
	/* EVENT */

	protected override void Events_Set()
	{
		base.Events_Set();
		
		/* GET */
		
		buttonClose.__released += Event_Button_Close;
		
	}
	
	protected override void Events_Clear()
	{
		base.Events_Clear();
		
		/* GET */
		
		buttonClose.__released -= Event_Button_Close;
	}
	
	void Event_Button_Close(GameObject pCaller)
	{
		Close();
	}
}
