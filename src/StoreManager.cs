/*
 * Runs an in-game store that lists abilities, costumes and characters, tracks which item the
 * player has picked, and charges coins or premium currency when that item is bought. Each category
 * follows the same path. A Find method copies records from the global game data into a data list.
 * A Render method clones a prefab per record and appends the widget to the matching store list. A
 * SetSelected method highlights one widget and previews it, and BuyItem dispatches to a purchase
 * method. selectedItem and selectedItemIndex are shared between selection and purchase, so a
 * SetSelected call must come before BuyItem. ExitConfirmation then keeps or reverts the previewed
 * character and costume.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using P31RestKit;
using System.Linq;

[System.Serializable]
public class StoreManager : MonoBehaviour
{
	/// <summary>
	/// Each prefab's root must carry the matching item component; otherwise GetComponent returns
	/// null and the following Set call throws.
	/// </summary>
	public GameObject abilitySource;
	public GameObject costumeSource;
	public GameObject characterSource;

	/// <summary>
	/// The data lists are rebuilt by the Find methods and read by index in the Render methods. The
	/// store lists hold the spawned widgets in render order, and selectedItemIndex indexes into
	/// them.
	/// </summary>
	public List<DataAbility> dataItemsAbilities = new List<DataAbility>();
	public List<DataCostume> dataItemsCostumes = new List<DataCostume>();
	public List<DataCharacter> dataItemsCharacters = new List<DataCharacter>();
	public List<AbilitiesItem> storeItemsAbilities = new List<AbilitiesItem>();
	public List<CostumeItem> storeItemsCostumes = new List<CostumeItem>();
	public List<CharacterItem> storeItemsCharacters = new List<CharacterItem>();

	[HideInInspector]
	public GlobalDialog_Store storeDialog;
	/// <summary>
	/// Set by the SetSelected methods; FindSelectedItem compares it by reference against all three
	/// widget lists to learn which category is being bought.
	/// </summary>
	public StoreItem selectedItem;
	/// <summary>
	/// Position of selectedItem inside whichever widget list matched. It is only meaningful after
	/// FindSelectedItem has run.
	/// </summary>
	private int selectedItemIndex;


	private AudioPlayer themeSong;

	void Start()
	{
		// Publishes this instance through GlobalReference so other components can reach the store;
		// before Start runs, the reference does not point here.
		GlobalReference.storeManager = this;
	}



	public void PlayThemeClip()
	{
	}

	public void StopThemeClip()
	{
		// Guarded because the field may be unset, in which case stopping is a no-op.
		if (themeSong != null)
		{
			themeSong.Stop();
		}
	}

	public void BuyItem()
	{
		FindSelectedItem();
	}

	/// <summary>
	/// Searches costumes first, then abilities, then characters, and stops at the first reference
	/// match. If selectedItem is null or in none of the lists, nothing is bought. Example: the
	/// selected widget is third in storeItemsAbilities, so the index becomes 2 and PurchaseAbility
	/// runs.
	/// </summary>
	void FindSelectedItem()
	{
		for(int i = 0; i < storeItemsCostumes.Count; i++)
		{
			if(selectedItem == storeItemsCostumes[i])
			{
				this.selectedItemIndex = i;
				PurchaseCostume(storeItemsCostumes[i].data);
				return;
			}
		}

		for (int i = 0; i < storeItemsAbilities.Count; i++)
		{
			if (selectedItem == storeItemsAbilities[i])
			{
				this.selectedItemIndex = i;
				PurchaseAbility(storeItemsAbilities[i].data);
				return;
			}
		}

		for (int i = 0; i < storeItemsCharacters.Count; i++)
		{
			if (selectedItem == storeItemsCharacters[i])
			{
				this.selectedItemIndex = i;
				PurchaseCharacter(storeItemsCharacters[i].data);
				return;
			}
		}
	}

	/// <summary>
	/// The level-1 reward flag wins over everything; while it is set, the chosen costume goes to
	/// the free path. Otherwise, while the reward costume is available, only the two reward uids go
	/// free and every other costume is paid for.
	/// </summary>
	void PurchaseCostume(DataCostume pData)
	{
        if(GlobalReference.data.player.level1RewardAvailable)
        {
            PurchaseCostumeFree(pData);
        }
        else
        {
            if (!GlobalReference.data.player.rewardCostumeAvailable)
            {
                PurchaseCostumeNormal(pData);
            }
            else
            {
                if (pData.uid == "lumberjack_costume_08" || pData.uid == "lumberjack_girl_costume_08")
                {
                    PurchaseCostumeFree(pData);
                }
                else
                {
                    PurchaseCostumeNormal(pData);
                }
            }
        }
        
	}

	/// <summary>
	/// Does nothing if the current character already has the uid. isPremium picks the currency, and
	/// the check uses &gt;=, so an exact balance is enough: 500 coins against a cost of 500 leaves
	/// 0. On a shortfall, the currency store for that currency opens, a failure event is logged and
	/// no state changes.
	/// </summary>
	void PurchaseCostumeNormal(DataCostume pData)
	{
		bool itemPurchased = false;
		bool hasCostume = GlobalReference.data.player.Characters_HasCostume(pData.uid);
		if (!hasCostume)
		{
			if (!pData.isPremium) // normal currency
			{
                if (GlobalReference.data.player.coins >= pData.cost)
				{
					itemPurchased = true;
                    GlobalReference.data.player.coins -= pData.cost;
					Analytics.Submit_Event_WithoutValue("PLAY", "OutfitPurchaseSuccess", storeItemsCostumes[selectedItemIndex].data.name);
					Analytics.Submit_Event_WithValue("ECONOMY", "Sink_Soft", pData.cost, "purchaseOutfit");
				}
				else
				{
					GlobalDialog_CurrencyStore.Launch(DataStore.Type.Coins);
					Analytics.Submit_Event_WithoutValue("PLAY", "OutfitPurchaseFail_Not_Enough_Money", storeItemsCostumes[selectedItemIndex].data.name);
				}
			}
			else //premium currency
			{
                if (GlobalReference.data.player.premiumCurrency >= pData.cost)
				{
					itemPurchased = true;
                    GlobalReference.data.player.premiumCurrency -= pData.cost;
					Analytics.Submit_Event_WithoutValue("PLAY", "OutfitPurchaseSuccess", storeItemsCostumes[selectedItemIndex].data.name);
					Analytics.Submit_Event_WithValue("ECONOMY", "Sink_Hard", pData.cost, "Costume");
				}
				else
				{
					GlobalDialog_CurrencyStore.Launch(DataStore.Type.Premium);
					Analytics.Submit_Event_WithoutValue("PLAY", "OutfitPurchaseFail_Not_Enough_Money_Premium", storeItemsCostumes[selectedItemIndex].data.name);
				}
			}

			if (itemPurchased)
			{
				// The costume is recorded against the character at characterIndex, using that
				// character's costume at selectedItemIndex. This matches the bought widget only
				// while storeItemsCostumes was rendered in order from that same character's
				// costume list (FindCostumes, then RenderCostumes).
				DataCharacter oCharacter = GlobalReference.data.characters.characters[PlayGlobal.characterManager.characterIndex];
                GlobalReference.data.player.Characters_AddCostume(oCharacter.uid, oCharacter.costumes[selectedItemIndex].uid);

				EventManager.Get("UI UPDATE CURRENCY").Call(true);
				// Saving after both the balance change and the ownership grant persists them
				// together.
				GlobalReference.data.Save();

				// Re-applying the widget's own data redraws it as owned. Every costume widget is
				// then refreshed, not just the bought one.
				this.storeItemsCostumes[selectedItemIndex].Set(storeItemsCostumes[selectedItemIndex].data);
				this.storeItemsCostumes[selectedItemIndex].buy.SetActive(false);

				for(int i = 0; i < storeItemsCostumes.Count; i++)
				{
					storeItemsCostumes[i].Refresh();
				}

			}
		}
	}

    /// <summary>
    /// For either reward uid, both reward costumes are granted at once, the first to character 0
    /// and the second to character 1. The collected flag makes this happen only once; if it is
    /// already collected, nothing is granted, but the save and refresh below still run. Any other
    /// costume goes to the current character and clears the level-1 reward flag. When the level-1
    /// flag is set and a reward uid is chosen, the reward branch runs and the level-1 flag stays
    /// set.
    /// </summary>
    void PurchaseCostumeFree(DataCostume pData)
    {
            if(pData.uid == "lumberjack_costume_08" || pData.uid == "lumberjack_girl_costume_08")
            {
                if(!GlobalReference.data.player.rewardCostumeCollected)
                {
                    GlobalReference.data.player.Characters_AddCostume(GlobalReference.data.characters.characters[0].uid, "lumberjack_costume_08");
                    GlobalReference.data.player.Characters_AddCostume(GlobalReference.data.characters.characters[1].uid, "lumberjack_girl_costume_08");
                    GlobalReference.data.player.rewardCostumeAvailable = false;
                    GlobalReference.data.player.rewardCostumeCollected = true;

                    Analytics.Submit_Event_First_Occurence("PLAY", "OutfitEarnSuccess", "BRAZILIAN JERSEY JACK & JANE", string.Empty);
                }
                
            }
            else
            {
                GlobalReference.data.player.Characters_AddCostume(GlobalReference.data.characters.characters[PlayGlobal.characterManager.characterIndex].uid, pData.uid);
                GlobalReference.data.player.level1RewardAvailable = false;
            }


            GlobalReference.data.Save();

            this.storeItemsCostumes[selectedItemIndex].Set(storeItemsCostumes[selectedItemIndex].data);
            this.storeItemsCostumes[selectedItemIndex].rewardClaim.SetActive(false);

            for (int i = 0; i < storeItemsCostumes.Count; i++)
            {
                storeItemsCostumes[i].Refresh();
            }
    }

	/// <summary>
	/// Ownership is found by searching the player's character list for the uid; if an entry exists,
	/// nothing happens. On a shortfall this path only logs and opens no currency dialog. After a
	/// purchase, every character widget re-evaluates its equipped state.
	/// </summary>
	void PurchaseCharacter(DataCharacter pData)
	{
		bool itemPurchased = false;
		// List.Find returns null when no entry matches, which here means the character is not yet
		// owned.
		DataPlayerCharacter oPlayerCharacter = GlobalReference.data.player.characters.Find(delegate(DataPlayerCharacter oFind) {  return oFind.uid == pData.uid; });
		if (oPlayerCharacter == null)
		{
			if (!pData.isPremium)
			{
                if (GlobalReference.data.player.coins >= pData.cost)
				{
					itemPurchased = true;
                    GlobalReference.data.player.coins -= pData.cost;
					Analytics.Submit_Event_WithoutValue("PLAY", "CharacterPurchaseSuccess", storeItemsCharacters[selectedItemIndex].data.name);
					Analytics.Submit_Event_WithValue("ECONOMY", "Sink_Soft", pData.cost, "purchaseCharacter");
				}
				else
				{
					Analytics.Submit_Event_WithoutValue("PLAY", "CharacterPurchaseFail_Not_Enough_Money", storeItemsCharacters[selectedItemIndex].data.name);
                    Debug.Log("not enough coins");
				}
			}
			else
			{
                if (GlobalReference.data.player.premiumCurrency >= pData.cost)
				{
					itemPurchased = true;
                    GlobalReference.data.player.premiumCurrency -= pData.cost;
					Analytics.Submit_Event_WithoutValue("PLAY", "CharacterPurchaseSuccess", storeItemsCharacters[selectedItemIndex].data.name);
					Analytics.Submit_Event_WithValue("ECONOMY", "Sink_Hard", pData.cost, "purchaseCharacter");
				}
				else
				{
					Analytics.Submit_Event_WithoutValue("PLAY", "CharacterPurchaseFail_Not_Enough_Money_Premium", storeItemsCharacters[selectedItemIndex].data.name);
                    Debug.Log("not enough premium currency");
				}
			}

            
			if (itemPurchased)
			{
                GlobalReference.data.player.Characters_Add(pData.uid);

                EventManager.Get("UI UPDATE CURRENCY").Call(true);
                GlobalReference.data.Save();

                this.storeItemsCharacters[selectedItemIndex].Set(storeItemsCharacters[selectedItemIndex].data);
				this.storeItemsCharacters[selectedItemIndex].buy.SetActive(false);

				for(int i = 0; i < storeItemsCharacters.Count; i++)
				{
					storeItemsCharacters[i].FindEquipped();
				}
			}
		}

	}

	/// <summary>
	/// Ownership is read from the record's own owned flag. itemPurchased is tested outside the
	/// not-owned block, but it can only become true inside it.
	/// </summary>
	private void PurchaseAbility(DataAbility pData)
	{
		bool owned = pData.owned;
		bool itemPurchased = false;
		if (!owned)
		{
			if (!pData.isPremium)
			{
                if (GlobalReference.data.player.coins >= pData.cost)
				{
					itemPurchased = true;
                    GlobalReference.data.player.coins -= pData.cost;
					Analytics.Submit_Event_WithoutValue("PLAY", "AbilityPurchaseSuccess", storeItemsAbilities[selectedItemIndex].data.name);
					Analytics.Submit_Event_WithValue("ECONOMY", "Sink_Soft", pData.cost, "purchaseAbility");
				}
				else
				{
					GlobalDialog_CurrencyStore.Launch(DataStore.Type.Coins);
					Analytics.Submit_Event_WithoutValue("PLAY", "OutfitPurchaseFail_Not_Enough_Money,data.name", storeItemsAbilities[selectedItemIndex].data.name);
				}
			}
			else
			{
                if (GlobalReference.data.player.premiumCurrency >= pData.cost)
				{
					itemPurchased = true;
                    GlobalReference.data.player.premiumCurrency -= pData.cost;
					Analytics.Submit_Event_WithoutValue("PLAY", "AbilityPurchaseSuccess", pData.name);
					Analytics.Submit_Event_WithValue("ECONOMY", "Sink_Hard", pData.cost, "purchaseAbility");
				}
				else
				{
					GlobalDialog_CurrencyStore.Launch(DataStore.Type.Premium);
					Analytics.Submit_Event_WithoutValue("PLAY", "AbilityPurchaseFail_Not_Enough_Money_Premium", pData.name);
				}
			}
		}

		if (itemPurchased)
		{
			// Finds the purchased record in the global abilities by reference. When the widget
			// data came from FindAbilities, this is the same object, so this write and the
			// widget's owned assignment below set one flag.
			for(int i = 0; i < GlobalReference.data.abilities.abilities.Count; i ++)
			{
				if(GlobalReference.data.abilities.abilities[i] == pData)
				{
					GlobalReference.data.abilities.abilities[i].owned = true;
					break;
				}
			}
			this.storeItemsAbilities[selectedItemIndex].data.owned = true;
			this.storeItemsAbilities[selectedItemIndex].Set(storeItemsAbilities[selectedItemIndex].data);
			this.storeItemsAbilities[selectedItemIndex].buy.SetActive(false);

			EventManager.Get("UI UPDATE CURRENCY").Call(true);
			// The ability is equipped right away, before the global save, so both the ability
			// manager's save and the global save see it.
			EquipSelectedAbility(pData);
			GlobalReference.data.Save();

			// Only widgets of the bought type are updated, because equipping replaces that type's
			// multiplier. For example, buying a Boots tier updates every Boots widget.
			for(int i = 0; i < storeItemsAbilities.Count; i++)
			{
				if(storeItemsAbilities[i].data.type == pData.type)
				{
					storeItemsAbilities[i].UpdateInfo();
				}
			}
		}

	}

	/// <summary>
	/// Copies the record's multiplier into the ability manager field for its type and stores its
	/// ribbon icon on the player. Any other type changes neither, but Save is still called.
	/// </summary>
	private void EquipSelectedAbility(DataAbility pData)
	{
		if(pData.type == DataAbility.Type.CoinSatchel)
		{
			GlobalReference.abilitiesManager.coinSatchelMultiplier = pData.multiplier;
			GlobalReference.data.player.coin = pData.mapRibbonIcon;
		}
		else if(pData.type == DataAbility.Type.AirTank)
		{
			GlobalReference.abilitiesManager.airTankBreathIncrease = pData.multiplier;
			GlobalReference.data.player.air = pData.mapRibbonIcon;
		}
		else if(pData.type == DataAbility.Type.Boots)
		{
			GlobalReference.abilitiesManager.bootsMultiplier = pData.multiplier;
			GlobalReference.data.player.boot = pData.mapRibbonIcon;
		}
		
		GlobalReference.abilitiesManager.Save();
	}

	public AbilitiesItem RenderAbilities(int pIndex)
	{
		// pIndex must be a valid index into dataItemsAbilities, so FindAbilities has to run first.
		// Appending keeps widget order equal to render-call order.
		AbilitiesItem oItem = Instantiate(abilitySource).GetComponent<AbilitiesItem>();
		oItem.Set(dataItemsAbilities[pIndex]);
		storeItemsAbilities.Add(oItem);
		return oItem;
	}

	public void SetSelectedAbility(AbilitiesItem pItem)
	{
		// Highlighting compares data references, so any widget sharing the same record is marked
		// selected.
		selectedItem = pItem;
		for(int i = 0; i < storeItemsAbilities.Count; i++)
		{
			if(storeItemsAbilities[i].data == pItem.data)
			{
				storeItemsAbilities[i].Selected(true);
			}
			else
			{
				storeItemsAbilities[i].Selected(false);
			}
		}
		if (pItem.equipable)
		{

        }
        else
        {
			Debug.Log("cannot preview item because it cannot be equipped");
		}
		// The description is shown only once a dialog has been assigned.
		if (storeDialog != null)
		{
			storeDialog.SetDescription(pItem.data.name, pItem.data.description);
		}

	}

	public void ClearAbilitiesList()
	{
		// Destroys each widget's GameObject and then empties the list; an empty list is left as
		// is.
		if (storeItemsAbilities.Count > 0)
		{
			for (int i = 0; i < storeItemsAbilities.Count; i++)
			{
				DestroyObject(storeItemsAbilities[i].gameObject);
			}
			storeItemsAbilities.Clear();
		}
	}

	private void ClearAbilitiesData()
	{
		if (dataItemsAbilities.Count > 0)
		{
			dataItemsAbilities.Clear();
		}
	}

	public void FindAbilities()
	{
		// Clearing first keeps repeated calls from duplicating entries. The widgets are untouched;
		// ClearAbilitiesList handles them.
		ClearAbilitiesData();
		for (int i = 0; i < GlobalReference.data.abilities.abilities.Count; i++)
		{
            dataItemsAbilities.Add(GlobalReference.data.abilities.abilities[i]);
		}
	}

	//Costumes
	public CostumeItem RenderCostumes(int pIndex)
	{
		// Same contract as RenderAbilities, reading dataItemsCostumes.
		CostumeItem oItem = Instantiate(costumeSource).GetComponent<CostumeItem>();
		oItem.Set(dataItemsCostumes[pIndex]);
		storeItemsCostumes.Add(oItem);
		if (oItem.data.CostumeNumber == PlayGlobal.characterManager.costumeIndex)
		{
		}
		return oItem;
	}

	public void ClearCostumesList()
	{
		if (storeItemsCostumes.Count > 0)
		{
			for (int i = 0; i < storeItemsCostumes.Count; i++)
			{
				DestroyObject(storeItemsCostumes[i].gameObject);
			}
			storeItemsCostumes.Clear();
		}
	}

	private void ClearCostumeData()
	{
		if (dataItemsCostumes.Count > 0)
		{
			dataItemsCostumes.Clear();
		}
	}

	public void FindCostumes()
	{
		ClearCostumeData();
		// Costumes come from the character at the current characterIndex, so this must run again
		// after a character switch; SetSelectedCharacter does that.
		for (int i = 0; i < GlobalReference.data.characters.characters[PlayGlobal.characterManager.characterIndex].costumes.Count; i++)
		{
            dataItemsCostumes.Add(GlobalReference.data.characters.characters[PlayGlobal.characterManager.characterIndex].costumes[i]);
		}
	}

	public void SetSelectedCostume(CostumeItem pItem)
	{
		selectedItem = pItem;
		for(int i = 0; i < storeItemsCostumes.Count; i++)
		{
			if(storeItemsCostumes[i].data == pItem.data)
			{

				storeItemsCostumes[i].Selected(true);
			}
			else
			{
				storeItemsCostumes[i].Selected(false);
			}
		}
		// Previews the costume on the character by its CostumeNumber, whether or not it is owned;
		// ExitConfirmation later keeps or reverts that preview.
		PlayGlobal.characterManager.SetCharacterCostume(pItem.data.CostumeNumber);
		if (storeDialog != null)
		{
			storeDialog.SetDescription(pItem.data.name, pItem.data.description);
		}

		for (int i = 0; i < storeItemsCostumes.Count; i++)
		{
			storeItemsCostumes[i].Refresh();
		}
	}

	//Characters
	public CharacterItem RenderCharacter(int pIndex)
	{
		// Same contract as RenderAbilities, reading dataItemsCharacters.
		CharacterItem oItem = Instantiate(characterSource).GetComponent<CharacterItem>();
		oItem.Set(dataItemsCharacters[pIndex]);
		storeItemsCharacters.Add(oItem);
		if (pIndex == PlayGlobal.characterManager.characterIndex)
		{
		}
		return oItem;
	}

    static System.Predicate<DataCostume> se;
	public void FindCharacters()
	{
		ClearCharacterData();
		// Rebuilt from the full global character list, so data index i matches global index i.
		for(int i = 0; i < GlobalReference.data.characters.characters.Count; i++)
		{
			dataItemsCharacters.Add(GlobalReference.data.characters.characters[i]);
		}
	}

	public void ClearCharactersList()
	{
		if(storeItemsCharacters.Count > 0)
		{
			for(int i = 0; i < storeItemsCharacters.Count; i++)
			{
				DestroyObject(storeItemsCharacters[i].gameObject);
			}
			storeItemsCharacters.Clear();
		}
	}

	private void ClearCharacterData()
	{
		if(dataItemsCharacters.Count > 0)
		{
			dataItemsCharacters.Clear();
		}
	}

	public void SetSelectedCharacter(CharacterItem pItem)
	{
		// The data index is found by uid and that character is loaded. Its first costume is
		// previewed, so every character needs at least one costume. The costume data are then
		// rebuilt, but the costume widgets are not.
		selectedItem = pItem;
		for(int i = 0; i < storeItemsCharacters.Count; i++)
		{
			if(storeItemsCharacters[i].data == pItem.data)
			{
				storeItemsCharacters[i].Selected(true);
			}
			else
			{
				storeItemsCharacters[i].Selected(false);
			}
		}
		for(int i = 0; i < dataItemsCharacters.Count; i++)
		{
			if(pItem.data.uid == dataItemsCharacters[i].uid)
			{
				PlayGlobal.characterManager.LoadCharacter(i);
				PlayGlobal.characterManager.SetCharacterCostume(dataItemsCharacters[i].costumes[0].CostumeNumber);
				FindCostumes();
			}
		}

		if (storeDialog != null)
		{
			storeDialog.SetDescription(pItem.data.name, pItem.data.description);
		}

		// The selection is persisted, and equipped markers are recomputed, only when the widget
		// has a dataPlayer.
		if (pItem.dataPlayer != null)
		{
			PlayGlobal.characterManager.Save();
			for (int i = 0; i < storeItemsCharacters.Count; i ++)
			{
				storeItemsCharacters[i].FindEquipped();
			}
		}


	}

	/// <summary>
	/// Returns true only when the character at characterIndex in dataItemsCharacters has an entry
	/// in the player's list and that entry holds the uid of the costume whose CostumeNumber equals
	/// costumeIndex. True saves the current selection; false reloads the saved one. Example: while
	/// an unowned character is previewed, the player entry is null, so the result is false and
	/// LoadFromSave restores the last saved choice. dataItemsCharacters must be filled and
	/// characterIndex in range.
	/// </summary>
	public bool ExitConfirmation()
	{
		bool oOwned = false;
		DataCharacter oDataCharacter = dataItemsCharacters[PlayGlobal.characterManager.characterIndex];
		DataPlayerCharacter oPlayerCharacter = GlobalReference.data.player.characters.Find(delegate(DataPlayerCharacter oFind) {  return oFind.uid == oDataCharacter.uid; });
		if(oPlayerCharacter != null)
		{
			DataCostume oDataCostume = oDataCharacter.costumes.Find(delegate(DataCostume oFind) {  return oFind.CostumeNumber == PlayGlobal.characterManager.costumeIndex; });
			if(oDataCostume != null)
			{
				if(oPlayerCharacter.costumes.Contains(oDataCostume.uid))
				{
					oOwned = true;
				}
			}
		}
	Debug.Log("owned: " + oOwned + " character index: " + PlayGlobal.characterManager.characterIndex + " costume index: " + PlayGlobal.characterManager.costumeIndex);
		if (oOwned)
		{
			PlayGlobal.characterManager.Save();
		}
		else
		{
			PlayGlobal.characterManager.LoadFromSave();
		}

		return oOwned;
	}

	public void ClearAll()
	{
		// Destroys the widgets of all three categories; the data lists are kept.
		ClearCostumesList();
		ClearAbilitiesList();
		ClearCharactersList();
	}
}
