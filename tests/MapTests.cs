/*
 * Covers the map around runs: the run count-up, map coin drops, dragging, returning from the
 * store, unlock banners, bird deliveries, and the bonus run's free play, cooldown and paid replay.
 * Run starts from the map, marks the first three fish as seen, starts a run through both Play
 * taps, then sets the distance directly. Bonus rewrites the saved total distance and reruns the
 * level manager, so the first level's first bonus run is recomputed for that total.
 */
using System;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	static string Text(GameHost pHost, string pName)
	{
		return pHost.Find(pName).GetComponent<TMPro.TextMeshPro>().text;
	}

	GameHost Run(float pDistance, Action pSetup = null)
	{
		GameHost host = Map(pSetup);
		// Stored keys for these fish stand for intros already seen, so no fish warning should
		// interrupt the run.
		foreach (string fish in new[] { "FishAttachable", "FishBomber", "FishElectra" })
		{
			PlayerPrefs.SetString(fish, "seen");
		}
		// The first Play tap leaves the map for the boosters screen, and the second starts the
		// run.
		host.Tap("buttonPlay");
		host.Wait(3);
		host.Tap("buttonPlay");
		host.Wait(2);
		PlayGlobal.level.distance = pDistance;
		return host;
	}

	static DataLevelBonus Bonus(float pTotal)
	{
		// Callers pass 299 and 300 to land on either side of the bonus run's unlock.
		GlobalReference.data.player.totalDistanceRun = pTotal;
		GlobalReference.levelManager.UpdateLevelManager();
		return GlobalReference.data.levels.dataLevels[0].bonusLevels[0];
	}

	[Fact]
	public void AfterRun_MapCountsTheRunUp_VideoUnavailable_ThenRate()
	{
		GameHost host = Run(300);
		PlayGlobal.level.coinsGathered = 10;
		Fall(host);
		host.Wait(3);
		DataPlayer player = GlobalReference.data.player;
		string run = player.lastDistanceRun.ToString("0M");
		Assert.Contains("MAP", GameHost.OpenDialogs());
		// Two seconds in, the last-run label is neither 0M nor the final value, so it is still
		// counting. Five seconds later it shows the run's distance in the 0M format.
		host.Wait(2);
		Assert.NotEqual("0M", Text(host, "InfoPanel/lastRunTF"));
		Assert.NotEqual(run, Text(host, "InfoPanel/lastRunTF"));
		host.Wait(5);
		Assert.Equal(run, Text(host, "InfoPanel/lastRunTF"));
		Assert.Equal(player.totalDistanceRun.ToString("0M"), Text(host, "InfoPanel/totalRunTF"));
		Assert.Equal("10", Text(host, "InfoPanel/Panel_coinsTF"));
		Assert.True(GlobalReference.data.levels.lastMapPositionY < 0);
		float coins = player.coins;
		// With no video available, double coins opens VIDEO UNAVAILABLE and leaves the balance as
		// it was.
		host.Tap("doubleCoinsBtn");
		Assert.Contains("VIDEO UNAVAILABLE", GameHost.OpenDialogs());
		Assert.Equal(coins, player.coins);
		host.Wait(3);
		Assert.Contains("RATE", GameHost.OpenDialogs());
	}

	[Fact]
	public void MapCoin_TapAddsACoinAndSaves_UntappedOneExpires()
	{
		// A premium drop chance of zero makes the drop a plain coin, found as Map_Coin_New.
		GameHost host = Map(() => GlobalReference.data.levels.dataLevels[0].premiumDropChance = 0);
		host.Wait(6);
		UnityEngine.Object[] drops = UnityEngine.Object.FindObjectsOfType(typeof(MapReward));
		float coins = GlobalReference.data.player.coins;
		host.Tap("Map_Coin_New/oButton");
		Assert.Equal(coins + 1, GlobalReference.data.player.coins);
		// Nine more seconds outlast the untapped drops. Comparing with null uses Unity's
		// overloaded equality, which is true for destroyed objects. Booting again shows the coin
		// was saved.
		host.Wait(9);
		Assert.All(drops, d => Assert.True(d == null));
		Boot();
		Assert.Equal(coins + 1, GlobalReference.data.player.coins);
	}

	[Fact]
	public void Map_DragScrollsItVerticallyOnly()
	{
		GameHost host = Map();
		Transform map = host.Find("dragger/target").transform;
		host.Press("dragger");
		// The swipe goes 500 px right and 1000 px down, yet only the map's y changes, by more than
		// 100 downward.
		host.Swipe(new Vector3(300, 1400, 0), new Vector3(800, 400, 0), 0.3f);
		Assert.True(map.localPosition.y < -100);
		Assert.Equal(0, map.localPosition.x);
	}

	[Fact]
	public void MapStore_ClosingTheStoreComesBackToMap()
	{
		GameHost host = Map();
		host.Tap("MAP/buttonStore");
		host.Wait(2);
		Assert.Equal(new[] { "STORE" }, GameHost.OpenDialogs());
		host.Tap("STORE/buttonClose");
		host.Wait(3);
		Assert.Equal(new[] { "MAP" }, GameHost.OpenDialogs());
	}

	[Fact]
	public void LevelUnlock_BannerInRun_ThenGiftAndRewardEarnedOnMap_ThenTheBannerAgain()
	{
		GameHost host = Run(1000);
		PlayGlobal.level.gameStartRunOffTimer = 15;
		host.Wait(1);
		// The environment banner shows within a second of the changed timer.
		Assert.Equal("UNLOCKEDNEWENVIRONMENT", Text(host, "EventBanner/titleText"));
		Assert.Equal("WINTER", Text(host, "EventBanner/descriptionText"));
		Fall(host);
		host.Wait(3);
		host.Tap("skipBtn");
		host.Wait(4);
		Assert.True(host.Find("gift0/RewardButton").activeInHierarchy);
		host.Tap("RATE/buttonClose");
		host.Wait(2);
		Assert.Contains("REWARD EARNED", GameHost.OpenDialogs());
		host.Tap("buttonOK");
		host.Wait(3);
		// OK on the reward opens the store with the reward bird on top. Two taps on its object and
		// two closes lead back to the environment banner.
		Assert.Equal(new[] { "STORE", "REWARD BIRD" }, GameHost.OpenDialogs());
		host.Tap("objectButton");
		host.Tap("objectButton");
		host.Wait(2);
		host.Tap("buttonClose");
		host.Tap("buttonClose");
		host.Wait(2);
		Assert.Equal("UNLOCKEDNEWENVIRONMENT", Text(host, "EventBanner/titleText"));
	}

	[Fact]
	public void BonusRunUnlock_InTheLastLevel_BannerInRun()
	{
		// A saved total of 1500 plus a 500 m run brings the bonus-level banner rather than a new
		// environment.
		GameHost host = Run(500, () => GlobalReference.data.player.totalDistanceRun = 1500);
		PlayGlobal.level.gameStartRunOffTimer = 15;
		host.Wait(1);
		Assert.Equal("UNLOCKEDBONUSLEVEL", Text(host, "EventBanner/titleText"));
	}

	[Fact]
	public void BirdPackage_DeliversOnlyOnceTappedAndCaught()
	{
		GameHost host = Run(51);
		PlayGlobal.level.gameStartRunOffTimer = 10;
		PlayGlobal.rewardsDeliveriesManager.birdTimer = 11;
		GlobalReference.data.player.objectives.Clear();
		GlobalReference.objectivesManager.AddObjective(DataObjectives.Type.Package, 0);
		host.Wait(1);
		// The delivery is forced to a shield so that GetShieldActive can show whether it arrived.
		PlayGlobal.rewardsDeliveriesManager.rewardObject.SetDeliveryReward(RewardsDeliveryData.DeliveryType.Booster_Shield);
		// Touching the bird before it is tapped grants nothing. After the tap, the delivery is
		// found as plain Delivery, and catching it gives the shield and one Package objective
		// step.
		host.Trigger("CommonBird/Delivery", "Pivot/Body");
		Assert.False(GlobalReference.boosterManager.GetShieldActive());
		host.Tap("CommonBird/Delivery/objectButton");
		host.Trigger("Delivery", "Pivot/Body");
		Assert.True(GlobalReference.boosterManager.GetShieldActive());
		Assert.Equal(1, GlobalReference.data.player.objectives[0].count);
	}

	[Fact]
	public void BonusRun_UnlocksAt300_FreePinRunsTimed_ThenMapShowsCooldown()
	{
		GameHost host = Map(() =>
		{
			// Bonus(299) must leave the bonus run inactive, and Bonus(300) activates it with its
			// length cut to 3 s.
			Assert.False(Bonus(299).active);
			Bonus(300).bonusLevelDuration = 3;
		});
		Assert.Equal("PLAY!", Text(host, "Level0/BonusLevel/timeRemaining"));
		host.Tap("Level0/BonusLevel/startLevelButton");
		host.Wait(1);
		Assert.Equal("COIN RUN", Text(host, "REPLAY BONUS RUN/titleText"));
		host.Tap("buttonUnlock");
		host.Wait(1);
		Assert.Equal(PlayLevel.GameState.BonusRun, PlayGlobal.level.currentGameState);
		host.Wait(1.5f);
		Assert.Matches("^:[12]$", Text(host, "PlayUI/scoreLabel"));
		host.Wait(2);
		Assert.Contains("MAP", GameHost.OpenDialogs());
		host.Wait(2);
		// The pattern accepts 01:00:ss or 00:59:ss, a countdown of about one hour just after the
		// free play. After another boot the free play stays spent.
		Assert.Matches("^0(1:00|0:59):\\d\\d$", Text(host, "Level0/BonusLevel/timeRemaining"));
		Boot();
		Assert.False(GlobalReference.data.levels.dataLevels[0].bonusLevels[0].freePlayAvailable);
	}

	[Fact]
	public void BonusRun_HomeFromPause_BanksItsCoinsOnTheMap()
	{
		GameHost host = Map(() => Bonus(300));
		host.Tap("Level0/BonusLevel/startLevelButton");
		host.Wait(1);
		host.Tap("buttonUnlock");
		host.Wait(3);
		// The 7 coins gathered in the bonus run must join the saved balance when the pause menu
		// goes home.
		PlayGlobal.level.coinsGathered = 7;
		float coins = GlobalReference.data.player.coins;
		host.Tap("pauseButton");
		host.Wait(1);
		host.Tap("buttonHome");
		host.Wait(4);
		Assert.Equal(new[] { "MAP" }, GameHost.OpenDialogs());
		Assert.Equal(PlayLevel.GameState.Idle, PlayGlobal.level.currentGameState);
		Assert.Equal(coins + 7, GlobalReference.data.player.coins);
	}

	[Fact]
	public void BonusPin_OnCooldown_CostsFishBucksForTimeLeft_TooFewOpensCurrencyStore()
	{
		GameHost host = Map(() =>
		{
			DataLevelBonus bonus = Bonus(300);
			bonus.freePlayAvailable = false;
			// The last play is set to 1818 s ago. With the one-hour countdown seen in the previous
			// test, 3600 - 1818 = 1782 s remain, which reads as 00:29:42.
			bonus.lastPlayedTime = DateTime.Now.AddSeconds(-1818).ToBinary();
			GlobalReference.data.player.premiumCurrency = 40;
		});
		DataPlayer player = GlobalReference.data.player;
		Assert.StartsWith("00:29:", Text(host, "Level0/BonusLevel/timeRemaining"));
		host.Tap("Level0/BonusLevel/startLevelButton");
		host.Wait(1);
		Assert.Contains("PAY 50 FISH BUCKS", Text(host, "REPLAY BONUS RUN/descriptionText"));
		// Internet is on only for the unlock tap. 40 fish bucks are short of the 50 asked, so the
		// currency store opens and the balance stays at 40.
		GlobalReference._internetAvailable = true;
		host.Tap("buttonUnlock");
		GlobalReference._internetAvailable = false;
		host.Wait(1);
		Assert.Contains("CURRENCY STORE", GameHost.OpenDialogs());
		Assert.Equal(40, player.premiumCurrency);
		GlobalReference.dialogs.Close("CURRENCY STORE");
		host.Wait(1);
		// With 60 the replay is paid, 60 - 50 = 10, and the bonus run starts.
		player.premiumCurrency = 60;
		host.Tap("Level0/BonusLevel/startLevelButton");
		host.Wait(1);
		host.Tap("buttonUnlock");
		host.Wait(1);
		Assert.Equal(10, player.premiumCurrency);
		Assert.Equal(PlayLevel.GameState.BonusRun, PlayGlobal.level.currentGameState);
	}
}
