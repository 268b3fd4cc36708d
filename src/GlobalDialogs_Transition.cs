/*
 * Transition dialog that switches from one dialog to another. Callers configure it with Set or
 * SetStoreBackPath after opening it. When Opened runs, it opens the next dialog, closes the
 * previous one, and then either closes itself at once or waits for the next dialog's callback. The
 * openGlobal and closeGlobal flags choose between the PlayGlobal and GlobalReference dialog
 * managers.
 */
using UnityEngine;

public class GlobalDialogs_Transition : Dialog
{
	string dialogOpen;
	string dialogClose;

	bool openGlobal;
	bool closeGlobal;
	bool waitUntilOpened;

	bool setStoreBackPath;
	bool openStoreCharacter;
	bool openStoreCostumes;
	string storePath;

	#region functions

	public override void Open()
	{
		base.Open();

		GlobalReference.audio.PlayClip("GLOBAL TRANSITION IN", "SFX" );
	}
	

	public override void Opened()
	{
		base.Opened();

		OpenNextDialog();

		if( closeGlobal == false )
		{
			PlayGlobal.dialogs.Close( dialogClose );
		}
		else
		{
			GlobalReference.dialogs.Close( dialogClose );
		}
		
		// When waitUntilOpened is set, closing is left to Event_Dialog_Opened.
		if( waitUntilOpened == false )
		{
			Close();
		}
	}
	

	public override void Close()
	{
		base.Close();
	}


	public override void Closed()
	{
		base.Closed ();
	}
	

	/// <summary>
	/// Leaves waitUntilOpened as it was, which is false on a fresh instance.
	/// </summary>
	public void Set( string pDialogOpen, string pDialogClose, bool pOpenGlobal = false, bool pCloseGlobal = false )
	{
		dialogOpen = pDialogOpen;
		dialogClose = pDialogClose;
		openGlobal = pOpenGlobal;
		closeGlobal = pCloseGlobal;
	}

	public void Set( string pDialogOpen, string pDialogClose, bool pWaitUntilOpened, bool pOpenGlobal = false, bool pCloseGlobal = false )
	{
		dialogOpen = pDialogOpen;
		dialogClose = pDialogClose;
		openGlobal = pOpenGlobal;
		closeGlobal = pCloseGlobal;
		waitUntilOpened = pWaitUntilOpened;
	}


	/// <summary>
	/// Routes the transition to the global store: the dialog named by pPath is closed, and the
	/// transition waits for the store's open callback before it closes.
	/// </summary>
	public void SetStoreBackPath( string pPath, bool pCloseGlobal = false )
	{
		storePath = pPath;
		setStoreBackPath = true;
		dialogClose = pPath;
		waitUntilOpened = true;
		openGlobal = true;
		closeGlobal = pCloseGlobal;
	}


	public void SetStoreCharactersOpen()
	{
		openStoreCharacter = true;
	}


	public void SetStoreCostumesOpen()
	{
		openStoreCostumes = true;
	}


	void OpenNextDialog()
	{
		if( openGlobal == false )
		{
			if( waitUntilOpened == true )
			{
				Dialog nextDialog = PlayGlobal.dialogs.Open( dialogOpen );
				nextDialog.SetCallback( Event_Dialog_Opened );
			}
			else
			{
				PlayGlobal.dialogs.Open( dialogOpen );
			}
		}
		else
		{
			if( waitUntilOpened == true )
			{
				if( setStoreBackPath == true )
				{
					GlobalDialog_Store storeDialog = GlobalReference.dialogs.Open( "STORE" ) as GlobalDialog_Store;
					storeDialog.SetCallback( Event_Dialog_Opened );
					storeDialog.SetBackPath( storePath );

					// If both page flags are set, the characters page wins.
					if( openStoreCharacter == true )
					{
						storeDialog.SetOpenCharacters();
					}
					else if( openStoreCostumes == true )
					{
						storeDialog.SetOpenCostumes();
					}
				}
				else
				{
					Dialog nextDialog = GlobalReference.dialogs.Open( dialogOpen );

					nextDialog.SetCallback( Event_Dialog_Opened );
				}
			}
			else
			{
				GlobalReference.dialogs.Open( dialogOpen );
			}
		}
	}

	#endregion


	#region events

	protected override void Events_Set()
	{
		base.Events_Set ();
	}


	protected override void Events_Clear()
	{
	}
	

	/// <summary>
	/// Closes only on a positive open callback; if the next dialog reports false, the transition
	/// stays open.
	/// </summary>
	void Event_Dialog_Opened( bool pOpened )
	{
		if( pOpened )
		{
			Close();
		}
	}


	#endregion
}
