/*
 * Transition dialog. Set records which dialog to close, which to open, and whether to use the
 * global or the play-scene dialog manager. Once this dialog has finished opening, it performs that
 * swap and closes itself.
 */
using UnityEngine;

public class GlobalDialogs_Fade : Dialog
{
	private string dialogOpen;
	private string dialogClose;

	private bool isGlobal = false;

	public override void Open ()
	{
		base.Open ();
	}

	public override void Opened ()
	{
		base.Opened ();

		if(!isGlobal){
			PlayGlobal.dialogs.Close(dialogClose);
			PlayGlobal.dialogs.Open(dialogOpen);
		}else{
			GlobalReference.dialogs.Close(dialogClose);
			GlobalReference.dialogs.Open(dialogOpen);
		}
		Close ();
	}
	
	public override void Close ()
	{
		base.Close ();
	}

	public override void Closed ()
	{
		base.Closed ();
	}
	/// <summary>
	/// Must be called before the dialog opens. When pGlobal is left at false, the swap uses
	/// PlayGlobal.dialogs.
	/// </summary>
	public void Set(string pDialogOpen, string pDialogClose, bool pGlobal = false)
	{
		dialogOpen = pDialogOpen;
		dialogClose = pDialogClose;
		isGlobal = pGlobal;
	}

	protected override void Events_Set ()
	{
		base.Events_Set ();
	}
	protected override void Events_Clear ()
	{
	}
}
