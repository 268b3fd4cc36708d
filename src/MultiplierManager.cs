/*
 * Gives the current coin, zone and distance multipliers. Each defaults to 1 and otherwise comes
 * from the abilities manager or the booster manager.
 */
using UnityEngine;

public class MultiplierManager : MonoBehaviour
{
	private void Awake()
	{
		GlobalReference.multiplierManager = this;
	}

	/// <summary>
	/// Ability values below 1 are ignored and give 1; for example, 0.5 gives 1 and 1.5 gives 1.5.
	/// </summary>
	public float GetCoinMultiplier()
	{
		float coinMultiplier = 1;

		float ability = GlobalReference.abilitiesManager.coinSatchelMultiplier;
		if(ability == 1)
		{
			coinMultiplier = 1;
		}
		else if(ability > 1)
		{
			coinMultiplier = ability;
		}
		return coinMultiplier;
	}

	public float GetZoneMultiplier()
	{
		float zoneMultiplier = 1;
		
		if(GlobalReference.boosterManager.GetZoneActive())
		{
			zoneMultiplier = GlobalReference.boosterManager.GetZoneMultiplier();
		}
		
		return zoneMultiplier;
		
	}

	/// <summary>
	/// The boots ability is ignored until the tutorial's first phase is completed.
	/// </summary>
	public float GetDistanceMultiplier()
	{
		float distanceMultiplier = 1;

		if(PlayGlobal.tutorialManager.completedFirstPhase)
		{
			float ability = GlobalReference.abilitiesManager.bootsMultiplier;

			distanceMultiplier = ability;
		}

		return distanceMultiplier;
	}
}
