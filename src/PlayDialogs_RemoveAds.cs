/*
 * Offers ad removal for real money through the NO_ADS store item or for COINSREMOVEADS coins. Open
 * shows either the coin purchase button or the not-enough-coins button, and each purchase path
 * records the item with Purchased, reports it and closes the dialog.
 */
using UnityEngine;

public class PlayDialogs_RemoveAds : Dialog
{
	/// <summary>
	/// Coin price; with 9999 coins Open hides the coin purchase button, with 10000 or more it hides
	/// the not-enough-coins button.
	/// </summary>
	public const int						COINSREMOVEADS					= 10000;

	public GameUIButtonScaleDown			buttonClose						= null;
	public GameUIButtonScaleDown			buttonRealCurrency				= null;
	public GameUIButtonScaleDown			buttonInGameCurrency			= null;
	public GameUIButtonScaleDown			buttonNotEnoughCoins			= null;
	
	private PlayDialogs_MainMenu			mainMenu						= null;
	
	public override void Open()
	{
		base.Open();
		
		if( GlobalReference.data.player.coins >= COINSREMOVEADS )
		{
			buttonNotEnoughCoins.gameObject.SetActive(false);
		}
		else
		{
			buttonInGameCurrency.gameObject.SetActive(false);
		}
	}
	
	public override void Closed()
	{
		base.Closed();
	}
	
	private void SetButtonScale()
	{
	}
	
	public void Set(PlayDialogs_MainMenu pMainMenu)
	{
		mainMenu					= pMainMenu;
	}
	
	/* Events -----------------------------------------------------------------------------------*/
	
	protected override void Events_Set()
	{
		base.Events_Set();
		
		buttonClose					.__released		+= Event_Button_Close;
		buttonRealCurrency			.__released		+= Event_Button_RealCurrency;
		buttonInGameCurrency		.__released		+= Event_Button_InGameCurrency;
	}
	
	protected override void Events_Clear()
	{
		base.Events_Clear();
		
		buttonClose					.__released		-= Event_Button_Close;
		buttonRealCurrency			.__released		-= Event_Button_RealCurrency;
		buttonInGameCurrency		.__released		-= Event_Button_InGameCurrency;
	}
	
	private void Event_Button_Close(GameObject pCaller)
	{
		Close();
	}
	
	private void Event_Button_RealCurrency(GameObject pCaller)
	{
		DataStoreItem oItem	= GlobalReference.data.store.items.Find(delegate(DataStoreItem oFind) { return oFind.uid == "NO_ADS"; });

		if (oItem != null)
		{	
			// Purchase reports back through the callback; on failure nothing is recorded and the
			// dialog stays open.
			GlobalReference.purchases.Purchase(oItem, delegate(bool pSuccess) {
				
				if ( pSuccess )
				{					
					GlobalReference.data.player.Purchased(oItem);

					// AdRemovalOptedIn value 1 marks the real-money path; the coin path sends 0.
					Analytics.Submit_Event_WithValue("ADVERTISING", "AdRemovalOptedIn", 1, GlobalReference.data.player.launchCount.ToString());
					
					Close();
				}
			});
		}
		else
		{
			Debug.Log("Store Item NO_ADS not found.");
		}

		// Sent on every press, whatever the purchase outcome.
		Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "Nav / PayForAdRemovalSelected", GlobalReference.data.player.launchCount,  " Session : " + GlobalReference.data.player.launchCount.ToString() +" Visit" + Analytics.payForAdRemovalSelectCount.ToString());
	}
	
	private void Event_Button_InGameCurrency(GameObject pCaller)
	{
		
		// Coins are checked again here, since the button only reflects the balance at Open.
		if( GlobalReference.data.player.coins >= COINSREMOVEADS )
		{
			GlobalReference.data.player.coins				-= COINSREMOVEADS;
			Analytics.Submit_Event_WithValue("ECONOMY", "Sink_Soft",COINSREMOVEADS, "purchase Ad Removal" );
			// Tells listeners to refresh the shown currency after the deduction.
			EventManager.Get("UI UPDATE CURRENCY").Call(true);
			
			DataStoreItem oItem	= GlobalReference.data.store.items.Find(delegate(DataStoreItem oFind) { return oFind.uid == "NO_ADS"; } );

			if (oItem != null)
			{
				Analytics.Submit_Event_WithValue("ADVERTISING", "AdRemovalOptedIn", 0, GlobalReference.data.player.launchCount.ToString());
				GlobalReference.data.player.Purchased(oItem);
				Close();
			}
			
		}
	}
}
