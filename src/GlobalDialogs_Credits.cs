/*
 * Credits dialog whose only wiring is its close button. The release handler is attached in
 * Events_Set, removed in Events_Clear, and closes the dialog.
 */
using UnityEngine;

[System.Serializable]
public class GlobalDialogs_Credits : Dialog
{
	public GameUIButtonScale buttonClose;
	public tk2dTextMesh information;
	public InputColliderTouchDragger dragger;
	public int textOffset = 1050;
	
	public override void Open ()
	{
		base.Open ();
	}
	
	public override void Close ()
	{
		base.Close ();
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
		Close ();
	}

}
