/*
 * A booster entry in the booster dialog. The first tap shows its description and buy control, and
 * the next tap buys. Shield, Magnet and Zone are paid for from the player's saved coin balance.
 * Video plays a reward ad, and a successful ad either equips a random booster or grants coins.
 * Each successful purchase saves data, refreshes the currency UI and marks the item equipped.
 */
using UnityEngine;

[System.Serializable]
public class BoosterDialogItem : SelectDialogItem
{
	public enum Type
	{
		Shield,
		Magnet,
		Zone,
		Video
	}

	public Type type;

	public override void SetEquipped()
	{
		base.SetEquipped();

		equipped = true;
		equip.SetActive(true);
		buy.SetActive(false);
	}

	/// <summary>
	/// Taps do nothing while the item is equipped. The first tap selects it and shows the buy
	/// control; a tap while buyShowing is set buys.
	/// </summary>
	protected override void Input_Released()
	{
		base.Input_Released();

		if (!equipped)
		{
			if (buyShowing)
			{
				Buy();
			}
			else
			{
				BoosterManager boosters = GlobalReference.boosterManager;

				boosters.dialog.SetSelectedBooster(this);

				if (type == Type.Shield) boosters.dialog.SetDescription(boosters.GetShieldName(), boosters.GetShieldDescription());
				if (type == Type.Magnet) boosters.dialog.SetDescription(boosters.GetMagnetName(), boosters.GetMagnetDescription());
				if (type == Type.Zone) boosters.dialog.SetDescription(boosters.GetZoneName(), boosters.GetZoneDescription());
				if (type == Type.Video) boosters.dialog.SetDescription(boosters.GetVideoName(), boosters.GetVideoDescription());

				buyShowing = true;
				buy.SetActive(true);
			}
		}
	}

	private void Buy()
	{
		// Video costs no coins; its outcome arrives in Event_VideoAd_Completed.
		if (type == Type.Video)
		{
			GlobalReference.videoAds.ShowVideo(VideoAdManager.AdType.Reward, Event_VideoAd_Completed);
		}
		else if (GlobalReference.data.player.coins >= GetCost())
		{
			GlobalReference.data.player.coins -= GetCost();
			GlobalReference.data.Save();
			EventManager.Get("UI UPDATE CURRENCY").Call(true);

			Activate(type);
			SetEquipped();
		}
		else
		{
			// If there are too few coins, the coin store opens instead.
			GlobalDialog_CurrencyStore.Launch(DataStore.Type.Coins);
		}
	}

	/// <summary>
	/// Any type other than Shield or Magnet costs the zone price. Video never reaches this method
	/// because Buy branches off first.
	/// </summary>
	private int GetCost()
	{
		if (type == Type.Shield) return GlobalReference.boosterManager.GetShieldCost();
		if (type == Type.Magnet) return GlobalReference.boosterManager.GetMagnetCost();
		return GlobalReference.boosterManager.GetZoneCost();
	}

	private void Activate(Type pType)
	{
		if (pType == Type.Shield) GlobalReference.boosterManager.SetShieldActive();
		if (pType == Type.Magnet) GlobalReference.boosterManager.SetMagnetActive();
		if (pType == Type.Zone) GlobalReference.boosterManager.SetZoneMultiplierActive();
	}

	private void Event_VideoAd_Completed(bool pSuccess)
	{
		BoosterManager boosters = GlobalReference.boosterManager;

		if (!pSuccess)
		{
			PlayGlobal.dialogs.Open("VIDEO UNAVAILABLE");
		}
		else if (Random.Range(0, 100) < boosters.GetChanceForBooster())
		{
			// The integer Random.Range excludes its upper bound, so this can pick only Shield,
			// Magnet or Zone, never Video.
			Type booster = (Type)Random.Range(0, 3);
			Activate(booster);
			boosters.dialog.SetBoosterEquipped((int)booster);
			SetEquipped();
		}
		else
		{
			// Grants a rounded amount between the minimum and maximum reward.
			GlobalReference.data.player.coins += Mathf.Round(Random.Range(boosters.GetCoinRewardMin(), boosters.GetCoinRewardMax()));
			GlobalReference.data.Save();
			EventManager.Get("UI UPDATE CURRENCY").Call(true);
			SetEquipped();
		}
	}
}
