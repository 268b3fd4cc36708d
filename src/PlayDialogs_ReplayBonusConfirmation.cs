/*
 * Confirmation dialog for playing a coin run, either free or unlocked for premium currency. Closed
 * calls the closed callback every time and the commit callback only after a successful unlock, so
 * Set must supply both before the dialog closes.
 */
using UnityEngine;
using System;
using TMPro;

public class PlayDialogs_ReplayBonusConfirmation : Dialog
{
	public GameUIButtonScaleDown				buttonClose					= null;
	public GameUIButtonScaleDown				buttonUnlock				= null;
	public TMPro.TextMeshPro						titleText					= null;
	public TMPro.TextMeshPro						descriptionText				= null;
	public TMPro.TextMeshPro						buttonText					= null;
	
	private int									cost						= 0;
	
	private System.Action						_callbackCommitedToPlay		= null;
	private System.Action						_callbackClosed				= null;
	
	private bool								payed						= false;
	private bool								freeCoinRun					= false;
	
	// Functions ----------------------------------------------------------------------------
	
	public void Set(int pCounsToUnlock, System.Action pCallback, System.Action pClosed)
	{
		_callbackCommitedToPlay		= pCallback;
		_callbackClosed				= pClosed;

		// A cost of zero or less makes it a free coin run with its own texts.
		if(pCounsToUnlock > 0)
		{
			cost				= pCounsToUnlock;
			titleText.text					= "UNLOCK?";
			descriptionText.text			= "PAY "+pCounsToUnlock+" FISH BUCKS TO UNLOCK THIS COIN RUN RIGHT NOW?";
			buttonText.text					= "UNLOCK";
		}
		else
		{
			freeCoinRun						= true;
			titleText.text					= "COIN RUN";
			descriptionText.text			= "WANNA EARN A WHOLE BUNCH OF COINS REALLY QUICKLY?";
			buttonText.text					= "OF COURSE!";
		}
	}
	
	public override void Open()
	{
		base.Open();
	}
	
	public override void Closed()
	{
		base.Closed();
		
		if( payed == true )
		{
			_callbackCommitedToPlay();
		}
		
		_callbackClosed();
	}
	
	private void SetButtonScale()
	{
	}
	
	/* Events -----------------------------------------------------------------------------------*/
	
	protected override void Events_Set()
	{
		base.Events_Set();
		
		buttonClose					.__released		+= Event_Button_Close;
		buttonUnlock	.__released		+= Event_Button_Unlock;
	}

	protected override void Events_Clear()
	{
		base.Events_Clear();
		
		buttonClose					.__released		-= Event_Button_Close;
		buttonUnlock	.__released		-= Event_Button_Unlock;
	}
	
	private void Event_Button_Unlock(GameObject pCaller)
	{
		// Every branch closes afterwards: free runs and affordable unlocks set payed; e.g. cost 50
		// with 40 premium opens the Premium currency store instead, and only the closed callback
		// runs.
		if(freeCoinRun)
		{
			payed						= true;
		}
		else if(GlobalReference.data.player.premiumCurrency >= cost)
		{
			GlobalReference.data.player.premiumCurrency		-= cost;
			// Saved right after deducting, and the premium label updated to the new whole-number
			// balance.
			GlobalReference.data.Save();
			
			PlayGlobal.ui.premiumCurrencyLabel.text	= GlobalReference.data.player.premiumCurrency.ToString("0");
			payed						= true;
		}
		else
		{
			GlobalDialog_CurrencyStore.Launch(DataStore.Type.Premium);
		}
		
		Close();
	}
	
	private void Event_Button_Close(GameObject pCaller)
	{
		Close();
	}
}
