/*
 * Shows one character as a store tile. Set looks up the player's record for the character by uid,
 * treats a found record as ownership, and marks the tile as equipped when its type matches the
 * active character. A release selects the tile and arms the buy prompt for an unowned character,
 * and the next release buys.
 */
using UnityEngine;

public class CharacterItem : StoreItem
{
	[HideInInspector]
	public DataCharacter data = null;

	[HideInInspector]
	public DataPlayerCharacter dataPlayer = null;

	#region functions 

	protected override void Start()
	{
		base.Start ();
	}


	public void Set( DataCharacter pData )
	{
		iconPelt.SetActive( false );
		iconCoin.SetActive( false );

		data = pData;
		dataPlayer = GlobalReference.data.player.characters.Find
			(
				delegate( DataPlayerCharacter oFind )
				{
					return oFind.uid == data.uid;
				}
			);

		icon.SetSprite( data.icon + "." );
		// A null result from Find means the player has no record for this uid, so the character is
		// unowned.
		owned = ! ( dataPlayer == null );

		textName.text = data.name;


		if( owned == true )
		{
			backgroundBase.SetActive( false );
			backgroundSelected.SetActive( true );
		}
		else
		{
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

		FindEquipped ();
	}


	public void FindEquipped()
	{
		// The match is by type, not by uid, against the character that is active now.
		if( data.type == PlayGlobal.characterManager.character.type )
		{
			equip.SetActive( true );
		}
		else
		{
			equip.SetActive( false );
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
			else
			{
				buttonPressSFX = "STORE BUTTON SELECT";
			}
		}
		else
		{
			buttonPressSFX = "STORE BUTTON OWNED SELECT";

			Analytics.Submit_Event_WithoutValue("PLAY", "CharacterPurchaseSelected", data.name);
		}

		base.Input_Pressed();
	}


	protected override void Input_Released()
	{
		base.Input_Released();

		if( buyShowing == true )
		{
			GlobalReference.storeManager.BuyItem();
		}
		else
		{
			GlobalReference.storeManager.SetSelectedCharacter( this );

			if( owned == false )
			{
				buyShowing = true;
				Analytics.Submit_Event_WithoutValue("PLAY", "CharacterPurchaseSelected", data.name);
			}
		}
		// Runs after both branches and unloads assets that nothing references any more.
		Resources.UnloadUnusedAssets();
	}


	protected override void Input_Canceled()
	{
		base.Input_Canceled();
	}

	#endregion
}
