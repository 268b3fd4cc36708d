/*
 * Currency store dialog with one panel per DataStore.Type. Launch opens it through the global
 * dialog manager when internet is available and opens the no-internet dialog otherwise. Set shows
 * the panel for the chosen type and has the visible CurrencyStoreItem children load their data. A
 * pressed item reaches PurchaseItem, whose success callback credits the currency, raises the
 * currency UI update event and saves player data. Button and Escape-key handlers are attached in
 * Events_Set and removed in Events_Clear.
 */
#region Standard

using System;

#endregion

#region Unity

using UnityEngine;

#endregion

public class GlobalDialog_CurrencyStore : Dialog
{
	#region Inspector Vars

		public GameObject[] panels;

		public InputColliderTouchButton buttonClose;
		public InputColliderTouchButton buttonBucks;
		public InputColliderTouchButton buttonCoins;

	#endregion
	
	#region Private Vars

	/// <summary>
	/// Currency type whose panel is currently shown.
	/// </summary>
	DataStore.Type type;

	#endregion

	#region Unity

	public override void Open()
	{
		base.Open();
	}

	#endregion
		
	#region Public Methods
	
	public override void Opened()
	{
		base.Opened();
		
		// The static entrance counter is raised before it is sent, so the first opening reports
		// "1".
		Analytics.currencyShopEntrance++;
		Analytics.Submit_Event_WithoutValue("PLAY", "Nav / CurrencyShopSelected", Analytics.currencyShopEntrance.ToString());
	}
	
	/// <summary>
	/// A panel stays visible only when its array index equals the enum's integer value. The panels
	/// array therefore has to follow the declaration order of DataStore.Type.
	/// </summary>
	public void Set(DataStore.Type pType)
	{
		type = pType;

		for (int i = 0; i < panels.Length; i ++)
		{
			panels[i].SetActive(i == (int) type);
		}

		// Runs after the panels are switched. Items on hidden panels are skipped because
		// GetComponentsInChildren ignores inactive objects by default.
		Populate();
	}

	/// <summary>
	/// Currency is credited only in the callback, after the purchase service reports its result. On
	/// success, a type other than Coins or Premium credits nothing but still raises the UI event
	/// and saves.
	/// </summary>
	public void PurchaseItem (DataStoreItem pData)
	{
		GlobalReference.purchases.Purchase(pData, (pSuccess) => {

			if(pSuccess)
			{
				if(pData.type == DataStore.Type.Coins)
				{
					GlobalReference.data.player.coins += pData.amount;
	
					Analytics.Submit_Event_WithValue("ECONOMY", "Source_Soft", pData.amount, "BuySoftCurrency");
					Analytics.Submit_Event_WithoutValue("PLAY", "CurrencyPurchaseSuccess", pData.amount + "Coins");

				}
				
				else if(pData.type == DataStore.Type.Premium)
				{
					GlobalReference.data.player.premiumCurrency += pData.amount;

					Analytics.Submit_Event_WithValue("ECONOMY", "Source_Hard", pData.amount, "BuyHardCurrency");
					Analytics.Submit_Event_WithoutValue("PLAY", "CurrencyPurchaseSuccess", pData.amount + "Pelts");
				}
	
				// The UI is refreshed with the new balance first, and then the player data is
				// saved.
				EventManager.Get("UI UPDATE CURRENCY").Call(true);

				GlobalReference.data.Save();
			}
			
			else
			{
				if(pData.type == DataStore.Type.Coins)
					Analytics.Submit_Event_WithoutValue("PLAY", "CurrencyPurchaseFail", pData.amount + "Coins");
				
				else if(pData.type == DataStore.Type.Premium)
					Analytics.Submit_Event_WithoutValue("PLAY", "CurrencyPurchaseFail", pData.amount + "Pelts");

			}

		});
	}

	#endregion

	#region Local Methods
	
	private void Populate ()
	{
		CurrencyStoreItem[] items = GetComponentsInChildren<CurrencyStoreItem>();

		for(int i = 0; i < items.Length; i ++)
		{
			items[i].Set(this);
		}
	}

	private void CloseDialog()
	{
		Close();
	}

	private void EnableBackButton()
	{
		// Escape closes the dialog. DisableBackButton has to pass the same key and delegate for
		// the removal to match.
		InputManager.Keys_Add(KeyCode.Escape, null, CloseDialog);
	}
	
	private void DisableBackButton()
	{
		InputManager.Keys_Remove(KeyCode.Escape, null, CloseDialog);	
	}


	#endregion

	#region Events

	protected override void Events_Set ()
	{
		base.Events_Set();

		buttonClose.__released += Event_Button_Close;
		buttonBucks.__released += Event_Button_Bucks;
		buttonCoins.__released += Event_Button_Coins;

		EnableBackButton();
	}

	protected override void Events_Clear ()
	{
		base.Events_Clear();

		buttonClose.__released -= Event_Button_Close;
		buttonBucks.__released -= Event_Button_Bucks;
		buttonCoins.__released -= Event_Button_Coins;

		DisableBackButton();
	}

	private void Event_Button_Close (GameObject pCaller)
	{
		Close();
	}

	private void Event_Button_Bucks (GameObject pCaller)
	{
		Set(DataStore.Type.Premium);
	}

	private void Event_Button_Coins (GameObject pCaller)
	{
		Set(DataStore.Type.Coins);
	}

	#endregion
	
	#region Static Methods

	/// <summary>
	/// Returns null when offline, so callers must check the result. When online, the opened dialog
	/// is also stored on PlayGlobal.ui.coinCurrency.currencyStore.
	/// </summary>
	public static GlobalDialog_CurrencyStore Launch (DataStore.Type pType)
	{
		GlobalDialog_CurrencyStore store = null;

		if(GlobalReference.internetAvailable)
		{
			PlayGlobal.ui.coinCurrency.currencyStore = GlobalReference.dialogs.Open("CURRENCY STORE") as GlobalDialog_CurrencyStore;
			PlayGlobal.ui.coinCurrency.currencyStore.Set(pType);

			store = PlayGlobal.ui.coinCurrency.currencyStore;
		}

		else
		{
			GlobalReference.dialogs.Open("NO_INTERNET");
		}

		return store;
	}



	#endregion

}
