/*
 * Shows one costume as a store tile, with two reward cases layered on the normal price display.
 * Set reads ownership and calls Refresh, which marks the equipped costume, renders the price or a
 * free Claim state, and then lets the level-1 reward override that. Certain costume uids, checked
 * against rewardCostumeAvailable and level1RewardAvailable, render as Claim. For those tiles the
 * press, release and cancel handlers keep the claim and particle objects in step with buyShowing
 * in place of the buy button.
 */
using UnityEngine;

public class CostumeItem : StoreItem
{
	[HideInInspector]
	public DataCostume data = null;

	public GameObject rewardParticles;
	public GameObject rewardClaim;
	public GameObject rewardGiftIcon;

	#region functions 

	protected override void Start()
	{
		base.Start ();
	}


	public void Set( DataCostume pData )
	{
		iconPelt.SetActive( false );
		iconCoin.SetActive( false );
		rewardGiftIcon.SetActive( false );

		data = pData;

		icon.SetSprite( data.icon + "." );
		owned = GlobalReference.data.player.Characters_HasCostume( pData.uid );

		Refresh();
	}


	/// <summary>
	/// Order matters: CheckForLevel1Reward runs last so that its free rendering replaces what
	/// Render drew for a level-1 costume.
	/// </summary>
	public void Refresh()
	{
		FindEquipped ();
		Render();
		CheckForLevel1Reward();
	}


	void Render()
	{
		if( GlobalReference.data.player.rewardCostumeAvailable == false )
		{
			RenderNormal();
		}
		else
		{
			// While the reward costume is available, only these two uids render as free; every
			// other costume keeps its price.
			if( data.uid == "lumberjack_costume_08" || data.uid == "lumberjack_girl_costume_08" )
			{
				RenderFree();
			}
			else
			{
				RenderNormal();
			}
		}
	}


	void RenderNormal()
	{
		if( owned == true )
		{
			backgroundBase.SetActive( false );
			backgroundSelected.SetActive( true );
		}
		else
		{
			// This pattern is wider than the other tiles use: 1234567 reads 1,234,567.
			textCost.text = data.cost.ToString("###,###,###,##0");

			if( data.isPremium == true )
			{
				iconPelt.SetActive( true );
			}
			else
			{
				iconCoin.SetActive( true );
			}
		}
	}


	void RenderFree()
	{
		rewardGiftIcon.SetActive( true );

		// The claim button shows while the buy prompt is armed and the particles show while idle;
		// in both cases the cost text becomes Claim!.
		if( buyShowing == true )
		{
			rewardClaim.SetActive( true );
			rewardParticles.SetActive( false );
		}
		else
		{
			rewardClaim.SetActive( false );
			rewardParticles.SetActive( true );
		}

		textCost.text = "Claim!";
	}


	void CheckForLevel1Reward()
	{
		owned = GlobalReference.data.player.Characters_HasCostume( data.uid );

		// Applies only to an unowned costume while the level-1 reward is available.
		if( owned == false && GlobalReference.data.player.level1RewardAvailable == true )
		{
			if( data.uid == "lumberjack_costume_01" || data.uid == "lumberjack_girl_costume_01" )
			{
				RenderFree();
			}
		}
	}


	void FindEquipped()
	{
		owned = GlobalReference.data.player.Characters_HasCostume( data.uid );

		// The equip mark needs both the current costume index and ownership, so an unowned costume
		// with the same number never shows it.
		if( data.CostumeNumber == PlayGlobal.characterManager.costumeIndex && owned == true )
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
		}

		base.Input_Pressed();

		// For the reward costumes a press swaps the buy button and particles for the claim button.
		if( GlobalReference.data.player.rewardCostumeAvailable == true )
		{
			if( data.uid == "lumberjack_costume_08" || data.uid == "lumberjack_girl_costume_08" )
			{
				rewardClaim.SetActive( true );
				buy.SetActive( false );
				rewardParticles.SetActive( false );
			}
		}

		if( GlobalReference.data.player.level1RewardAvailable == true )
		{
			if( data.uid == "lumberjack_costume_01" || data.uid == "lumberjack_girl_costume_01" )
			{
				rewardClaim.SetActive( true );
				buy.SetActive( false );
				rewardParticles.SetActive( false );
			}
		}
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
			if( owned == false )
			{
				buyShowing = true;

				// On the first release of an unowned costume the buy button appears, except for
				// the two reward uids while rewardCostumeAvailable holds and the two level-1 uids
				// while level1RewardAvailable holds.
				if( GlobalReference.data.player.rewardCostumeAvailable == false )
				{
					buy.SetActive( true );
				}
				else
				{
					if( data.uid == "lumberjack_costume_08" || data.uid == "lumberjack_girl_costume_08" )
					{
						buy.SetActive( false );
					}
					else
					{
						buy.SetActive( true );
					}
				}

				if( GlobalReference.data.player.level1RewardAvailable == true )
				{
					if( data.uid == "lumberjack_costume_01" || data.uid == "lumberjack_girl_costume_01" )
					{
						buy.SetActive( false );
					}
				}

				Analytics.Submit_Event_WithoutValue("PLAY", "OutfitPurchaseSelected", data.name);
			}
			

			GlobalReference.storeManager.SetSelectedCostume( this );
		}
		Resources.UnloadUnusedAssets();
	}


	protected override void Input_Canceled()
	{
		base.Input_Canceled();

		// A canceled press restores the idle look from buyShowing: the claim button if the prompt
		// is armed, the particles otherwise.
		if( GlobalReference.data.player.rewardCostumeAvailable == true )
		{
			if( data.uid == "lumberjack_costume_08" || data.uid == "lumberjack_girl_costume_08" )
			{
				if( buyShowing == true )
				{
					rewardClaim.SetActive( true );
					rewardParticles.SetActive( false );
				}
				else
				{
					rewardClaim.SetActive( false );
					rewardParticles.SetActive( true );
				}
			}
		}

		if( GlobalReference.data.player.level1RewardAvailable == true )
		{
			if( data.uid == "lumberjack_costume_01" || data.uid == "lumberjack_girl_costume_01" )
			{
				if( buyShowing == true )
				{
					rewardClaim.SetActive( true );
					rewardParticles.SetActive( false );
				}
				else
				{
					rewardClaim.SetActive( false );
					rewardParticles.SetActive( true );
				}
			}
		}
	}

	#endregion
}
