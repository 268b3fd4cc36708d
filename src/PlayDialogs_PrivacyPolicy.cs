/*
 * Simple dialog closed by its single close button, whose release handler is attached in Events_Set
 * and detached in Events_Clear; Open and Closed only call the base Dialog.
 */
using UnityEngine;

public class PlayDialogs_PrivacyPolicy : Dialog
{
	// Events -------------------------------------------------------------------------------
	public GameUIButtonScaleDown				buttonClose					= null;

	// Functions ----------------------------------------------------------------------------
	
	public override void Open()
	{
		base.Open();
	}
	
	public override void Closed()
	{
		base.Closed();
	}
	
	private void SetButtonScale()
	{
	}
	
	/* Events -----------------------------------------------------------------------------------*/
	
	protected override void Events_Set()
	{
		base.Events_Set();
		
		buttonClose					.__released		+= Event_Button_Close;
	}
	
	protected override void Events_Clear()
	{
		base.Events_Clear();
		
		buttonClose					.__released		-= Event_Button_Close;
	}
	
	private void Event_Button_Close(GameObject pCaller)
	{
		Close();
	}

	private void Event_Button_Exit(GameObject pCaller)
	{
		// Closes this dialog and then the SETTINGS dialog as well.
		Close();
		PlayGlobal.dialogs.Close("SETTINGS");
	}
}
