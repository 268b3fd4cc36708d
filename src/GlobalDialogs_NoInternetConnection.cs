/*
 * Notice shown without an internet connection, with OK and close buttons that both end in closing
 * the dialog. Their release handlers are attached in Events_Set and detached in Events_Clear.
 */
#region Standard

using System;

#endregion

#region Unity

using UnityEngine;

#endregion

[System.Serializable]
public class GlobalDialogs_NoInternetConnection : Dialog
{
	public GameUIButtonScaleDown buttonOK;
	public GameUIButtonScaleDown buttonClose;

	public override void Open()
	{

		base.Open();
	}

	public override void Closed()
	{
		base.Closed();
	}

	void Start()
	{
	}



	#region Events

	protected override void Events_Set()
	{
		base.Events_Set();

		buttonOK.__released += Event_Button_OK;

		buttonClose.__released += Event_Button_Close;
	}

	protected override void Events_Clear()
	{
		base.Events_Clear();
	
		buttonClose.__released -= Event_Button_Close;
		buttonOK.__released -= Event_Button_OK;
	}


	private void Event_Button_OK (GameObject pCaller)
	{
		// This calls the base class's Events_Set rather than this class's override, and then
		// closes.
		base.Events_Set();

		Close();
	}

	private void Event_Button_Close (GameObject pCaller)
	{
		base.Close();

		Close ();
	}
		
	#endregion	


}
