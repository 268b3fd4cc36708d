/*
 * Generic message dialog. Set writes the title and body text, and the close button closes the
 * dialog while its handler is attached.
 */
using UnityEngine;

[System.Serializable]
public class GlobalDialogs_Message : Dialog
{
	public InputColliderTouchButton buttonClose;
	
	public TMPro.TextMeshPro textTitle;
	public TMPro.TextMeshPro textMessage;
	
	public void Set(string pTitle, string pMessage)
	{
		textTitle.text = pTitle;
		textMessage.text = pMessage;
	}
	
	protected override void Events_Set ()
	{
		base.Events_Set ();
		buttonClose.__released += Event_Button_Close;
	}

	protected override void Events_Clear ()
	{
		base.Events_Clear ();
		buttonClose.__released -= Event_Button_Close;
	}
	
	private void Event_Button_Close (GameObject pCaller)
	{
		Close();
	}
}
