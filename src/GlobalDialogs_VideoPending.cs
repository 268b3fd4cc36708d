/*
 * Dialog with one close button: releasing it closes the dialog, and the handler is attached in
 * Events_Set and detached in Events_Clear.
 */
using UnityEngine;
using System;

[Serializable]
public class GlobalDialogs_VideoPending : Dialog
{
	public InputColliderTouchButton buttonClose;


	#region events

	protected override void Events_Set()
	{
		base.Events_Set();

		buttonClose.__released += Event_Button_Close;
	}


	protected override void Events_Clear()
	{
		base.Events_Clear();

		buttonClose.__released -= Event_Button_Close;
	}


	void Event_Button_Close( GameObject pCaller )
	{
		Close();
	}

	#endregion
}
