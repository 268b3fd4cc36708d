/*
 * Shows one ability as a store tile and runs its two-step buy flow. Set fills the tile from a
 * DataAbility and calls UpdateInfo. UpdateInfo compares the ability's multiplier with the level
 * the abilities manager uses now, which decides whether the tile can be equipped or bought and
 * whether it shows the equip mark. A first release on an unowned, equipable tile selects it in the
 * store and arms buyShowing; a release while buyShowing is set asks the store manager to buy.
 */
using UnityEngine;

public class AbilitiesItem : StoreItem
{
	[HideInInspector]
	public DataAbility data = null;

	#region functions 

	protected override void Start()
	{
		base.Start ();
	}


	/// <summary>
	/// Both currency icons are hidden first so that only the one matching isPremium comes back on;
	/// owned tiles show the selected background and no price.
	/// </summary>
	public void Set( DataAbility pData )
	{
		iconPelt.SetActive( false );
		iconCoin.SetActive( false );

		data = pData;

		icon.SetSprite( data.icon + "." );

		owned = pData.owned;
		
		textName.text = data.name;

		if( owned == true )
		{
			backgroundBase.SetActive( false );
			backgroundSelected.SetActive( true );
		}
		else
		{
			// Group separators with a forced last digit: 1500 reads 1,500 and 0 reads 0.
			textCost.text = data.cost.ToString("###,###,##0");

			if( data.isPremium == true )
			{
				iconPelt.SetActive( true );
			}
			else
			{
				iconCoin.SetActive( true );
			}
		}

		UpdateInfo();
	}
	
	
	public void UpdateInfo()
	{
		// For each of the three ability types, a multiplier below the manager's current value
		// marks a lower tier, so the tile is not equipable and its equip mark is hidden. Example:
		// with a manager value of 2, an item at 1 gives equipable false and an item at 2 gives
		// true. Other types leave equipable as it was.
		if( data.owned == true )
		{
			if( data.type == DataAbility.Type.CoinSatchel )
			{
				if( data.multiplier < GlobalReference.abilitiesManager.coinSatchelMultiplier )
				{
					equip.SetActive(false);
					equipable = false;
				}
				else
				{
					equipable = true;
				}

				// Only an owned item whose multiplier equals the current value turns the equip
				// mark on; a higher one stays equipable and its mark is left as is.
				if( data.multiplier == GlobalReference.abilitiesManager.coinSatchelMultiplier )
				{
					equip.SetActive(true);
				}
			}
			else if( data.type == DataAbility.Type.AirTank )
			{
				if( data.multiplier < GlobalReference.abilitiesManager.airTankBreathIncrease )
				{
					equip.SetActive(false);
					equipable = false;
				}
				else
				{
					equipable = true;
				}

				if( data.multiplier == GlobalReference.abilitiesManager.airTankBreathIncrease )
				{
					equip.SetActive(true);
				}
			}
			else if( data.type == DataAbility.Type.Boots )
			{
				if( data.multiplier < GlobalReference.abilitiesManager.bootsMultiplier )
				{
					equip.SetActive(false);
					equipable = false;
				}
				else
				{
					equipable = true;
				}

				if( data.multiplier == GlobalReference.abilitiesManager.bootsMultiplier )
				{
					equip.SetActive(true);
				}
			}
		}
		else
		{
			if( data.type == DataAbility.Type.CoinSatchel )
			{
				if( data.multiplier < GlobalReference.abilitiesManager.coinSatchelMultiplier )
				{
					equip.SetActive(false);
					equipable = false;
				}
				else
				{
					equipable = true;
				}
			}
			else if( data.type == DataAbility.Type.AirTank )
			{
				if( data.multiplier < GlobalReference.abilitiesManager.airTankBreathIncrease )
				{
					equip.SetActive(false);
					equipable = false;
				}
				else
				{
					equipable = true;
				}
			}
			else if( data.type == DataAbility.Type.Boots )
			{
				if( data.multiplier < GlobalReference.abilitiesManager.bootsMultiplier )
				{
					equip.SetActive(false);
					equipable = false;
				}
				else
				{
					equipable = true;
				}
			}
		}

		// Lower tiers also drop both price icons, including the one Set just turned on.
		if( equipable == false )
		{
			iconPelt.SetActive( false );
			iconCoin.SetActive( false );
		}
	}


	protected override void Input_Pressed()
	{
		if( owned == false )
		{
			if( buyShowing == true )
			{
				buttonPressSFX = "STORE BUTTON BUY";
			}
			else if( equipable == true )
			{
				buttonPressSFX = "STORE BUTTON SELECT";
			}
			else
			{
				buttonPressSFX = "STORE BUTTON OWNED SELECT";
			}
		}
		else
		{
			buttonPressSFX = "STORE BUTTON OWNED SELECT";

			Analytics.Submit_Event_WithoutValue("PLAY", "AbilityPurchaseSelected", data.name);
		}

		base.Input_Pressed();
	}
	
	
	protected override void Input_Released()
	{
		base.Input_Released();

		// A release with the buy prompt armed buys; otherwise the tile is selected, and the prompt
		// is armed only for unowned, equipable abilities.
		if( buyShowing == true )
		{
			GlobalReference.storeManager.BuyItem();
		}
		else
		{
			if( data.owned == false && equipable == true )
			{
				buyShowing = true;
			}

			GlobalReference.storeManager.SetSelectedAbility( this );
		}
	}
	
	
	protected override void Input_Canceled()
	{
		base.Input_Canceled();
	}

	#endregion
}
