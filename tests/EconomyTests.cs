/*
 * Plays store, purchase and reward flows end to end through the game host, tapping named buttons
 * and checking coins, premium currency, owned items and open dialogs. Store, Leave and TapNet wrap
 * the repeated tap-and-wait sequences. Many tests call Boot after acting and assert the same
 * values again.
 */
using System;
using UnityEngine;
using Xunit;

public class EconomyTests : GameTest
{
	/// <summary>
	/// Re-read on every use, so after Boot it gives whatever player data GlobalReference then
	/// holds.
	/// </summary>
	static DataPlayer Player => GlobalReference.data.player;

	/// <summary>
	/// Reaches the menu with pSetup applied, opens a store with pButton and waits 2 s. A negative
	/// pCategory stays on the opening view; any other value taps buttonCategory with that number
	/// and waits 1 s more.
	/// </summary>
	GameHost Store(string pButton, int pCategory, Action pSetup = null)
	{
		GameHost host = Menu(pSetup);
		host.Tap(pButton);
		host.Wait(2);
		if (pCategory >= 0)
		{
			host.Tap("buttonCategory" + pCategory);
			host.Wait(1);
		}
		return host;
	}

	static void Leave(GameHost pHost)
	{
		pHost.Tap("buttonClose");
		pHost.Tap("buttonClose");
		pHost.Wait(2);
	}

	/// <summary>
	/// Internet is reported only for the tap itself, then reset to false rather than to its earlier
	/// value, before the 1 s wait.
	/// </summary>
	static void TapNet(GameHost pHost, string pItem, bool pOnline)
	{
		GlobalReference._internetAvailable = pOnline;
		pHost.Tap(pItem);
		GlobalReference._internetAvailable = false;
		pHost.Wait(1);
	}

	[Fact]
	public void Store_OpensFromMenu_ListsItems_ClosesBackToMenu()
	{
		GameHost host = Store("buttonStore", 0);
		Assert.Equal(new[] { "STORE" }, GameHost.OpenDialogs());
		Assert.Equal(3, GlobalReference.storeManager.storeItemsAbilities.Count);
		Assert.Equal("CHOOSE AN ABILITY", GlobalReference.storeManager.storeDialog.itemTitle.text);
		Leave(host);
		Assert.Equal(new[] { "MAIN MENU" }, GameHost.OpenDialogs());
		host.Tap("buttonStoreCharacter");
		host.Wait(2);
		Assert.Equal(4, GlobalReference.storeManager.storeItemsCharacters.Count);
	}

	[Fact]
	public void Ability_SecondTapBuys_SavedAndEquipped()
	{
		GameHost host = Store("buttonStore", 0, () => Player.coins = 1500);
		// The first tap only selects, so coins stay at 1500. The second buys for 1000, leaving
		// 500, and equips ribbon_boot; after Boot the coins, ownership and a 1.5 boots multiplier
		// all hold.
		host.Tap("AbilitiesItem(Clone)#2");
		Assert.Equal(1500f, Player.coins);
		host.Tap("AbilitiesItem(Clone)#2");
		Assert.Equal(500f, Player.coins);
		Assert.Equal("ribbon_boot", Player.boot);
		Boot();
		Assert.Equal(500f, Player.coins);
		Assert.True(GlobalReference.data.abilities.abilities[2].owned);
		Assert.Equal(1.5f, GlobalReference.abilitiesManager.bootsMultiplier);
	}

	[Fact]
	public void Ability_ShortOfCoins_OpensCurrencyStoreOnlyOnline_EscapeStillLeaves()
	{
		GameHost host = Store("buttonStore", 0);
		// With 500 coins, a first tap selects ability 0 and a second, offline, brings NO_INTERNET.
		// The same tap online shows the currency store at COINS_01, with nothing spent or owned.
		host.Tap("AbilitiesItem(Clone)#0");
		TapNet(host, "AbilitiesItem(Clone)#0", false);
		Assert.Contains("NO_INTERNET", GameHost.OpenDialogs());
		host.Tap("buttonOK");
		host.Wait(1);
		TapNet(host, "AbilitiesItem(Clone)#0", true);
		Assert.True(host.Find("COINS_01").activeInHierarchy);
		Assert.Equal(500f, Player.coins);
		Assert.False(GlobalReference.data.abilities.abilities[0].owned);
		host.Tap("CURRENCY STORE/buttonClose");
		host.Wait(1);
		host.Tap("buttonMain");
		host.Wait(1);
		host.Key(KeyCode.Escape, true);
		host.Key(KeyCode.Escape, false);
		host.Wait(2);
		Assert.Equal(new[] { "MAIN MENU" }, GameHost.OpenDialogs());
	}

	[Fact]
	public void Boots_RunGoesHalfAgainFurther()
	{
		GameHost host = Boosters(() => PlayerPrefs.SetFloat(AbilitiesManager.PLAYERPREFS_BOOTS, 1.5f));
		host.Tap("buttonPlay");
		host.Wait(1);
		float distance = PlayGlobal.level.distance;
		host.Wait(2);
		// Expects 2 × 2 × 1.5 = 6 units over the 2 s waited, with both sides rounded to one
		// decimal place.
		Assert.Equal(2 * 2 * 1.5f, PlayGlobal.level.distance - distance, 1);
	}

	[Fact]
	public void Ribbons_OnMapForEquippedAbilities()
	{
		GameHost host = Menu(() => { Player.coin = "ribbon_coin"; Player.boot = "ribbon_boot"; });
		host.Tap("buttonStart");
		host.Wait(2);
		AbilityRibbon[] ribbons = host.Find("AbilityRibbons").GetComponentsInChildren<AbilityRibbon>();
		Assert.Equal(2, ribbons.Length);
		Assert.Equal(-125f, ribbons[1].leftContent.transform.localPosition.y);
	}

	[Fact]
	public void Character_SelectingJane_IsSavedForNextLaunch()
	{
		GameHost host = Store("buttonStoreCharacter", -1);
		host.Tap("CharacterItem(Clone)#1");
		Assert.Equal(CharacterManager.Type.Jane, PlayGlobal.characterManager.character.type);
		Assert.Equal("lumberjack_girl_costume_00", GlobalReference.storeManager.dataItemsCostumes[0].uid);
		Boot();
		Assert.Equal(CharacterManager.Type.Jane, PlayGlobal.characterManager.character.type);
	}

	[Fact]
	public void Costume_BoughtWithCoinsOrPelts_ShortOfPeltsOpensPremiumStore()
	{
		GameHost host = Store("buttonStore", 2, () => Player.coins = 1500);
		// Two taps buy costume 1 for 1000 coins. Costume 2, already selected, opens the premium
		// store when tapped online; with 50 premium set, one more tap buys it and spends all 50.
		host.Tap("CostumeItem(Clone)#1");
		host.Tap("CostumeItem(Clone)#1");
		Assert.Equal(500f, Player.coins);
		host.Tap("CostumeItem(Clone)#2");
		TapNet(host, "CostumeItem(Clone)#2", true);
		Assert.True(host.Find("PREMIUM_01").activeInHierarchy);
		host.Tap("CURRENCY STORE/buttonClose");
		host.Wait(1);
		Player.premiumCurrency = 50;
		host.Tap("CostumeItem(Clone)#2");
		Assert.Equal(0, Player.premiumCurrency);
		Boot();
		Assert.Equal(new[] { "lumberjack_costume_00", "lumberjack_costume_01", "lumberjack_costume_08" }, Player.characters[0].costumes);
		Assert.Equal(500f, Player.coins);
	}

	[Fact]
	public void Costume_RewardClaim_GivesBothCharactersTheGoldenCostume()
	{
		GameHost host = Store("buttonStore", 2, () => Player.rewardCostumeAvailable = true);
		host.Tap("CostumeItem(Clone)#2");
		host.Tap("CostumeItem(Clone)#2");
		Boot();
		Assert.Contains("lumberjack_costume_08", Player.characters[0].costumes);
		Assert.Contains("lumberjack_girl_costume_08", Player.characters[1].costumes);
		Assert.True(Player.rewardCostumeCollected);
		Assert.False(Player.rewardCostumeAvailable);
	}

	[Fact]
	public void Costume_LevelOneReward_ClaimedFreeWithoutABuyButton()
	{
		GameHost host = Store("buttonStore", 2, () => { Player.level1RewardAvailable = true; Player.coins = 0; });
		host.Tap("CostumeItem(Clone)#1");
		Assert.False(GlobalReference.storeManager.storeItemsCostumes[1].buy.activeSelf);
		host.Tap("CostumeItem(Clone)#1");
		Assert.Contains("lumberjack_costume_01", Player.characters[0].costumes);
		Assert.False(Player.level1RewardAvailable);
	}

	[Fact]
	public void StoreExit_RevertsUnownedPreview_KeepsOwnedChoice()
	{
		GameHost host = Store("buttonStore", 2);
		// Previewing unowned costume 1 sets index 1, and leaving reverts to 0. Once it is owned,
		// choosing it and leaving keeps index 1 through Boot.
		host.Tap("CostumeItem(Clone)#1");
		Assert.Equal(1, PlayGlobal.characterManager.costumeIndex);
		Leave(host);
		Assert.Equal(0, PlayGlobal.characterManager.costumeIndex);
		Player.characters[0].costumes.Add("lumberjack_costume_01");
		host.Tap("buttonStore");
		host.Wait(2);
		host.Tap("buttonCategory2");
		host.Wait(1);
		host.Tap("CostumeItem(Clone)#1");
		Leave(host);
		Boot();
		Assert.Equal(1, PlayGlobal.characterManager.costumeIndex);
	}

	[Fact]
	public void RemoveAds_CoinsButtonTakes10000_RealMoneyOnlyWhenPaid()
	{
		GameHost host = Menu(() => Player.coins = 12000);
		// GoogleIAB here reports unpaid unless PayNext ran first, so the real-money tap buys
		// nothing. The coin button takes 10000 of 12000, leaving 2000.
		host.Tap("buttonRemoveAds");
		host.Wait(1);
		host.Tap("buttonRealCurrency");
		Assert.False(Player.FindPurchased("NO_ADS"));
		host.Tap("buttonInGameCurrency");
		host.Wait(1);
		Assert.Equal(2000f, Player.coins);
		Assert.True(Player.FindPurchased("NO_ADS"));
		Player.inventory.Clear();
		host.Tap("buttonRemoveAds");
		host.Wait(1);
		// With 2000 coins the coin button is hidden. After PayNext the real-money purchase closes
		// REMOVE ADS and holds through Boot.
		Assert.False(host.Find("buttonInGameCurrency").activeInHierarchy);
		Prime31.GoogleIAB.PayNext();
		host.Tap("buttonRealCurrency");
		host.Wait(1);
		Assert.DoesNotContain("REMOVE ADS", GameHost.OpenDialogs());
		Boot();
		Assert.True(Player.FindPurchased("NO_ADS"));
	}

	[Fact]
	public void RewardBird_OpensWithStore_FirstTapPaysAndSaves_SecondCloses()
	{
		GameHost host = Store("buttonStore", -1, () => Player.rewardsEarned = 1);
		// The first tap leaves 1000 coins and 5 premium, and the second closes the dialog. After
		// Boot, rewardsCollected is 1.
		Assert.Contains("REWARD BIRD", GameHost.OpenDialogs());
		host.Tap("objectButton");
		Assert.Equal(1000f, Player.coins);
		Assert.Equal(5, Player.premiumCurrency);
		host.Tap("objectButton");
		host.Wait(2);
		Assert.DoesNotContain("REWARD BIRD", GameHost.OpenDialogs());
		Boot();
		Assert.Equal(1000f, Player.coins);
		Assert.Equal(1, Player.rewardsCollected);
	}

	[Fact]
	public void Boosters_MagnetSetsUpTheLogMagnet_ShortOfCoinsOpensStoreInstead()
	{
		GameHost host = Boosters(() => Player.coins = 150);
		// Two Magnet taps spend 100 of 150 coins. Zone, tapped offline, brings NO_INTERNET, stays
		// inactive and costs nothing.
		host.Tap("Magnet");
		host.Tap("Magnet");
		Assert.Equal(50f, Player.coins);
		Assert.True(PlayGlobal.logMananger.magnetContainer.activeSelf);
		host.Tap("Zone");
		TapNet(host, "Zone", false);
		Assert.Contains("NO_INTERNET", GameHost.OpenDialogs());
		Assert.False(GlobalReference.boosterManager.GetZoneActive());
		Assert.Equal(50f, Player.coins);
	}

	[Fact]
	public void ReturnIncentive_OfferedOnlyInItsWindow_CollectPays()
	{
		GameHost host = Menu();
		host.Tap("buttonStart");
		host.Wait(2);
		// The first pass checks at zero hours away and moves the exit time back 1 h
		// (36,000,000,000 ticks). The second checks at 1 h and moves it 30 h further, to 31 h, and
		// only then is the incentive offered.
		foreach (int hours in new[] { 1, 30 })
		{
			Assert.DoesNotContain("REWARD INSENTIVE", GameHost.OpenDialogs());
			host.Pause(true);
			Player.returnInsentiveExitTime -= TimeSpan.FromHours(hours).Ticks;
			host.Pause(false);
			host.Wait(1);
		}
		Assert.Contains("REWARD INSENTIVE", GameHost.OpenDialogs());
		host.Tap("REWARD INSENTIVE/buttonCollect");
		Boot();
		Assert.Equal(1000f, Player.coins);
	}
}
