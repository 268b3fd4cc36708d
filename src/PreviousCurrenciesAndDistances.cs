/*
 * On Start this registers itself as PlayGlobal.currencyAndDistances and snapshots the player's
 * total distance. It also gives the player's coin and premium counts to the rewards deliveries
 * manager as the bonus run's starting counts.
 */
using UnityEngine;

public class PreviousCurrenciesAndDistances : MonoBehaviour {
	
	[HideInInspector]
	public float distanceRan;
	
	void Start () 
	{
		PlayGlobal.currencyAndDistances = this;
		SetValues();
	}
	
	public void SetValues()
	{
		// If either object is missing, every value stays as it was.
		if(GlobalReference.data != null && PlayGlobal.rewardsDeliveriesManager != null)
		{
			distanceRan = GlobalReference.data.player.totalDistanceRun;
			PlayGlobal.rewardsDeliveriesManager.startingBonusRunSoftCoinCount = GlobalReference.data.player.coins;
			PlayGlobal.rewardsDeliveriesManager.startingBonusRunHardCoinCount = GlobalReference.data.player.premiumCurrency;
		}
	}
	
	
}
