//Unity
using UnityEngine;

/// <summary>
/// Front for the shield, magnet, zone boost and video items: the getters read their fields, and the
/// activate and deactivate methods pass state changes on to the character and log manager through
/// PlayGlobal.
/// </summary>
public class BoosterManager : MonoBehaviour
{
	public ShieldItem shield;
	public MagnetItem magnet;
	public ZoneBoostItem zoneBoost;
	public VideoItem video;

	[HideInInspector]
	public PlayDialogs_Boosters dialog;
	
	/// <summary>
	/// Registers this instance so other objects can reach it as GlobalReference.boosterManager.
	/// </summary>
	private void Awake ()
	{
		GlobalReference.boosterManager = this;
	}

	#region Booleans

		public bool GetShieldActive ()
		{
			return shield.active;
		}

		public bool GetMagnetActive ()
		{
			return magnet.active;
		}

		public bool GetZoneActive ()
		{
			return zoneBoost.active;
		}

	#endregion

	#region int

		public int GetShieldCost ()
		{
			return shield.cost;
		}

		public int GetMagnetCost ()
		{
			return magnet.cost;
		}
		
		public int GetZoneCost ()
		{
			return zoneBoost.cost;
		}

	#endregion

	#region float

		public float GetZoneMultiplier ()
		{
			return zoneBoost.zoneMultiplier;
		}

	#endregion

	#region string

		public string GetShieldName ()
		{
			return shield.name;
		}

		public string GetMagnetName ()
		{
			return magnet.name;
		}

		public string GetZoneName ()
		{
			return zoneBoost.name;
		}

		public string GetVideoName ()
		{
			return video.name;
		}

		public string GetShieldDescription ()
		{
			return shield.description;
		}

		public string GetMagnetDescription ()
		{
			return magnet.description;
		}

		public string GetZoneDescription ()
		{
			return zoneBoost.description;
		}

		public string GetVideoDescription ()
		{
			return video.description;
		}
	
		public int GetChanceForBooster ()
		{
			return video.chanceForBooster;
		}

		public float GetCoinRewardMin ()
		{
			return video.coinRewardRange.min;
		}

		public float GetCoinRewardMax()
		{
			return video.coinRewardRange.max;
		}

	#endregion

	#region Activate/Deactivate

	/// <summary>
	/// Reapplies each booster whose active flag is already set. Nothing is changed for a booster
	/// whose flag is false.
	/// </summary>
	public void ActivateBoosters()
	{
		if(GetShieldActive ())
		{
			ActivateShield ();
		}
		
		if(GetMagnetActive ())
		{
			ActivateMagnet ();
		}
		
		if(GetZoneActive ()) {
			ActivateZoneMultiplier();	
		}
	}

	/// <summary>
	/// For the shield this only starts the death animation, and only if the character has a shield
	/// object. The magnet and zone boost flags are set to false here.
	/// </summary>
	public void DeactivateBoosters()
	{
		if(PlayGlobal.characterManager.character.shield != null) {
			PlayGlobal.characterManager.character.shield.PlayDeathAnimation();
		}

		DeactivateMagnet();
		DeactivateZoneMultiplier();
	}

	#endregion
	
	#region Shield Methods
	
	/// <summary>
	/// Marks the shield active and applies it straight away, which sets its charges and builds the
	/// character's shield.
	/// </summary>
	public void SetShieldActive()
	{
		shield.active = true;
		ActivateShield();
	}

	private void ActivateShield()
	{
		// Charges are set to 3 on every activation, so picking up a shield while one is already up
		// refills it to 3 rather than adding to it.
		shield.shieldCharges = 3;
	   
		Debug.Log("shield active");
		//Play Shield Pickup Sound

		GlobalReference.audio.PlayClip("SHIELD ACTIVATE","BOOSTER");
		PlayGlobal.characterManager.character.SetupShield();
	}

	/// <summary>
	/// Zeroes the charges, clears the flag and asks the character to remove its shield object.
	/// </summary>
	public void DeactivateShield()
	{
		shield.shieldCharges = 0;
		shield.active = false;
		Debug.Log("attempting to destroy shield");
		//Play Shield Dying Animation
		PlayGlobal.characterManager.character.RemoveShield ();
	}

	/// <summary>
	/// Each hit removes one charge. Starting from 3, the third hit brings the count to 0 and starts
	/// the death animation. Because the test is &lt;= 0, a hit on a count that is already 0 or
	/// lower starts the animation again.
	/// </summary>
	public void ShieldHit()
	{
		shield.shieldCharges--;
		PlayGlobal.characterManager.character.PlayShieldHitSFX();
		Debug.Log("shield count: "+ shield.shieldCharges);
		if (shield.shieldCharges <= 0)
		{
			PlayGlobal.characterManager.character.shield.PlayDeathAnimation();
		}
	}
	
	#endregion

	#region Magnet Methods

	public void SetMagnetActive()
	{
		magnet.active = true;
		ActivateMagnet();
	}
	
	private void ActivateMagnet()
	{
		// The magnet's effect lives in the log manager; this class only switches it on and off
		// there.
		PlayGlobal.logMananger.SetupMagnet ();
	}

	private void DeactivateMagnet()
	{
		magnet.active = false;
		PlayGlobal.logMananger.RemoveMagnet ();
	}

	#endregion

	#region Zone Multiplier Methods

	public void SetZoneMultiplierActive ()
	{
		zoneBoost.active = true;
		ActivateZoneMultiplier();
	}

	private void ActivateZoneMultiplier()
	{
		
	}

	/// <summary>
	/// Only clears the flag; nothing else is undone here.
	/// </summary>
	private void DeactivateZoneMultiplier() {
		zoneBoost.active = false;
	}

	#endregion

}//end of class
