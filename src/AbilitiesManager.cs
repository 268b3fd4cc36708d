/*
 * Keeps on/off flags and numeric modifiers for three abilities, registers itself as
 * GlobalReference.abilitiesManager in Awake and restores the modifiers from PlayerPrefs in Start.
 * Save and Load handle only the three float modifiers under the key constants below. The active
 * flags and ribbon icon strings are never stored, so they start from their serialized values each
 * time the component is created.
 */
#region Standard


#endregion

#region Unity

using UnityEngine;

#endregion

public class AbilitiesManager : MonoBehaviour {
	#region PlayerPrefs Constants

	public const string PLAYERPREFS_COINSATCHEL = "Player Prefs Coin Satchel";
	public const string PLAYERPREFS_AIRTANK = "Player Prefs Air Tank";
	public const string PLAYERPREFS_BOOTS = "Player Prefs Boots";

	#endregion
	
	//Booleans for if the abilities are active
	public bool coinSatchelActive;
	public bool airTankActive;
	public bool bootsActive;

	//Multipliers & Modifiers
	public float coinSatchelMultiplier = 1f;
	public float airTankBreathIncrease;
	public float bootsMultiplier = 1f;

	//String that relates to the loot points item ribbons
	public string coinSatchelRibbonIcon;
	public string airTankRibbonIcon;
	public string bootsRibbonIcon;

	
	#region Unity

	private void Awake() {
		GlobalReference.abilitiesManager = this;
	}

	/// <summary>
	/// Runs after Awake, so the global reference is already assigned by the time saved values
	/// overwrite the inspector ones.
	/// </summary>
	private void Start() {
		Load();
	}

	#endregion
	
	#region Public Methods

	public void SetCoinSatchelActive() {
		coinSatchelActive = true;
	}

	public void SetAirTankActive() {
		airTankActive = true;
	}

	public void SetBootsActive() {
		bootsActive = true;
	}

	#endregion
	
	#region Local Methods

	/// <summary>
	/// Writes all three modifiers under their keys and then calls PlayerPrefs.Save so the values
	/// are written to disk.
	/// </summary>
	public void Save() {
		//If the player already has a preference for this ability, update it.
		//Otherwise set a new value.
		if(PlayerPrefs.HasKey(PLAYERPREFS_COINSATCHEL)) {
			PlayerPrefs.SetFloat(PLAYERPREFS_COINSATCHEL, coinSatchelMultiplier);
		} else {
			PlayerPrefs.SetFloat(PLAYERPREFS_COINSATCHEL, coinSatchelMultiplier);
		}

		if(PlayerPrefs.HasKey(PLAYERPREFS_AIRTANK)) {
			PlayerPrefs.SetFloat(PLAYERPREFS_AIRTANK, airTankBreathIncrease);
		} else {
			PlayerPrefs.SetFloat(PLAYERPREFS_AIRTANK, airTankBreathIncrease);
		}

		if(PlayerPrefs.HasKey(PLAYERPREFS_BOOTS)) {
			PlayerPrefs.SetFloat(PLAYERPREFS_BOOTS, bootsMultiplier);
		} else {
			PlayerPrefs.SetFloat(PLAYERPREFS_BOOTS, bootsMultiplier);
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// A key that is missing from PlayerPrefs leaves its field unchanged, so a fresh install keeps
	/// the serialized values, for example 1 for both multipliers unless the inspector sets
	/// something else.
	/// </summary>
	public void Load() {
		if(PlayerPrefs.HasKey(PLAYERPREFS_COINSATCHEL)) {
			coinSatchelMultiplier = PlayerPrefs.GetFloat(PLAYERPREFS_COINSATCHEL);
		}

		if(PlayerPrefs.HasKey(PLAYERPREFS_AIRTANK)) {
			airTankBreathIncrease = PlayerPrefs.GetFloat(PLAYERPREFS_AIRTANK);
		}

		if(PlayerPrefs.HasKey(PLAYERPREFS_BOOTS)) {
			bootsMultiplier = PlayerPrefs.GetFloat(PLAYERPREFS_BOOTS);
		}
	}

	#endregion

}
