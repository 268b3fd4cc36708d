/*
 * Plays runs end to end through the GameHost. It covers steering and the tutorial fall, each
 * fish's intro and effect, how long fish and underwater fish last, coins, zones, the magnet, bird
 * packages, diving, and how run gains are saved. Run starts from Boosters with a chosen saved
 * distance, dive-tutorial flag and set of known fish, applies an optional tuning action, and
 * begins play. WaitFor, Exists and Swipe let tests wait for spawns and catch underwater fish.
 * Values are read through the Level, Saved and Player shortcuts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	static PlayLevel Level
	{
		get { return PlayGlobal.level; }
	}

	static DataPlayer Saved
	{
		get { return GlobalReference.data.player; }
	}

	static Character Player
	{
		get { return PlayGlobal.characterManager.character; }
	}

	/// <summary>
	/// pTune runs after setup but before Play, so it can change the balancing and spawn tables of
	/// the run about to start. Each name in pKnownFish gets a PlayerPrefs key, which these tests
	/// treat as that fish's intro already seen.
	/// </summary>
	GameHost Run(float pTotal, bool pDived, Action pTune, params string[] pKnownFish)
	{
		GameHost host = Boosters(() =>
		{
			GlobalReference.data.player.underwaterTutorialComplete = pDived;
			GlobalReference.data.player.totalDistanceRun = pTotal;
			foreach (string fish in pKnownFish)
			{
				PlayerPrefs.SetString(fish, "SRMTZE");
			}
		});
		pTune?.Invoke();
		host.Tap("buttonPlay");
		host.Wait(1);
		Assert.Equal(PlayLevel.GameState.Playing, Level.currentGameState);
		return host;
	}

	static void WaitFor(GameHost pHost, Func<bool> pCondition)
	{
		// Polls at most 60 times, half a second apart, about 30 s of game time. It returns quietly
		// on timeout, so the caller's next assertion is what fails.
		for (int i = 0; i < 60 && !pCondition(); i++)
		{
			pHost.Wait(0.5f);
		}
	}

	static bool Exists(string pName)
	{
		// Matches by name prefix and counts only active objects. So UnderwaterFish( finds clones
		// of the plain fish but not UnderwaterFish_Electra.
		return Engine.SceneObjects().Any(o => o.name.StartsWith(pName) && o.activeInHierarchy);
	}

	static void Swipe(GameHost pHost, string pFish)
	{
		// A press and a 20 px move start a trace, and the trigger puts it on the fish's content.
		// Release is left to the caller, so more triggers can hit the same fish.
		pHost.Press(new Vector3(500, 500, 0));
		pHost.Move(new Vector3(520, 500, 0));
		pHost.Trigger("Trace", pFish + "/content");
	}

	GameHost FishIntro(float pTotal, string pMessage, params string[] pKnownFish)
	{
		// The dive tutorial counts as done. After 10 s, the intro message for the fish due at that
		// distance must be on screen before it is closed.
		GameHost host = Run(pTotal, true, null, pKnownFish);
		host.Wait(10);
		Assert.Contains(pMessage, host.Screen());
		host.Tap("buttonClose");
		host.Wait(1);
		return host;
	}

	[Fact]
	public void Tutorial_SteeringTiltsAndJumpLifts_FallCostsFifteenMetres()
	{
		GameHost host = FirstRun();
		host.Press(new Vector3(100, 900, 0));
		host.Wait(0.5f);
		// Holding the left side tilts the pivot to 185-225 degrees and the right side to 135-175,
		// opposite ways around 180.
		Assert.InRange(Player.pivotTransfrom.localEulerAngles.z, 185f, 225f);
		host.Release();
		host.Wait(1);
		host.Press(new Vector3(980, 900, 0));
		host.Wait(0.5f);
		Assert.InRange(Player.pivotTransfrom.localEulerAngles.z, 135f, 175f);
		host.Release();
		host.Tap("jumpBtn");
		Assert.True(Player.transform.localPosition.y > 0);
		host.Wait(8);
		Fall(host);
		float distance = Level.distance;
		host.Wait(2.5f);
		Assert.Contains("TUTORIAL GAME OVER", GameHost.OpenDialogs());
		host.Tap("buttonRetry");
		host.Wait(0.5f);
		Assert.Equal(PlayLevel.GameState.Playing, Level.currentGameState);
		// Retry after the tutorial fall restarts 14 to 15 metres short of where the fall happened.
		Assert.InRange(Level.distance, distance - 15, distance - 14);
	}

	[Fact]
	public void Snapper_IntroducedThenShakenOffByJump_ThirdAttachedKills()
	{
		// With no known fish at distance 0, the snapper intro comes. Each later intro lists the
		// fish introduced before it as known.
		GameHost host = FishIntro(0, "JUMP OVER THE SNAPPERS!");
		List<Fish> attached = PlayGlobal.characterManager.attachedFish;
		host.Trigger("FishHelper", "Body");
		Assert.Single(attached);
		host.Tap("jumpBtn");
		Assert.Empty(attached);
		for (int i = 1; i <= 3; i++)
		{
			Assert.Equal(PlayLevel.GameState.Playing, Level.currentGameState);
			WaitFor(host, () => host.Find("FishHelper").GetComponent<Collider>() != null);
			host.Trigger("FishHelper", "Body");
			// The attached counts go 1, 2, then 3 % 3 = 0: the third snapper ends the run, which
			// empties the list and leaves the state Idle.
			Assert.Equal(i % 3, attached.Count);
		}
		Assert.Equal(PlayLevel.GameState.Idle, Level.currentGameState);
	}

	[Fact]
	public void Bomb_OnTheHead_SecondDeathOffersSaveMe_CloseEndsRunOnMap()
	{
		GameHost host = FishIntro(546, "WATCH OUT FOR BOMBERS!", "FishAttachable");
		// One earlier death makes this the second, which offers SAVE ME. Closing both dialogs ends
		// on the map with the count at 2.
		GlobalReference.data.player.deathCount = 1;
		host.Trigger("Bomb", "Head");
		host.Wait(1);
		Assert.Contains("SAVE ME", GameHost.OpenDialogs());
		host.Tap("buttonSave");
		Assert.Contains("VIDEO UNAVAILABLE", GameHost.OpenDialogs());
		host.Tap("buttonClose");
		host.Wait(1);
		host.Tap("buttonClose");
		host.Wait(3);
		Assert.Contains("MAP", GameHost.OpenDialogs());
		Assert.Equal(2, GlobalReference.data.player.deathCount);
	}

	[Fact]
	public void Electra_ShockIgnoresSteeringForItsTime()
	{
		GameHost host = FishIntro(1000, "ELECTRAS STUN YOU!", "FishAttachable", "FishBomber");
		host.Trigger("FishHelper", "Body");
		host.Press(new Vector3(100, 900, 0));
		host.Wait(1);
		Assert.True(Player.GetShockedState());
		// A left press gives negative force once the shock ends. During the shock the force stays
		// 0.
		Assert.Equal(0, Level.currentPlayerForce);
		host.Wait(1);
		Assert.False(Player.GetShockedState());
		Assert.True(Level.currentPlayerForce < 0);
	}

	[Fact]
	public void Angler_IntroducedAt1500_HitKnocksThePlayerDown()
	{
		GameHost host = FishIntro(1500, "ANGLERS LURE AND STRIKE!", "FishAttachable", "FishBomber", "FishElectra");
		host.Trigger("FishHelper", "Body");
		Assert.Equal(PlayLevel.GameState.Idle, Level.currentGameState);
	}

	[Fact]
	public void Fish_LeaveWhenTheirJumpEnds()
	{
		GameHost host = Run(0, true, null, "FishAttachable");
		WaitFor(host, () => PlayGlobal.obstacleManager.fishes.Count > 0);
		Fish fish = PlayGlobal.obstacleManager.fishes[0];
		// 5.1 s after the fish is first seen, it must be destroyed and also gone from the
		// manager's list.
		host.Wait(5.1f);
		Assert.True(fish == null);
		Assert.DoesNotContain(fish, PlayGlobal.obstacleManager.fishes);
	}

	[Fact]
	public void Fish_EachComesFromTheSideItFaces_SecondFishToo()
	{
		// With every difficulty's spawn caps set to 0.05-0.1, 1800 steps must see more than 200
		// distinct fish.
		GameHost host = Run(0, true, () => PlayGlobal.obstacleManager.levels.levels.ForEach(l => l.tiers.ForEach(t => t.difficulties.ForEach(d => d.spawnCaps = new Range(0.05f, 0.1f)))), "FishAttachable");
		HashSet<Fish> seen = new HashSet<Fish>();
		for (int i = 0; i < 1800; i++)
		{
			host.Step();
			foreach (Fish fish in PlayGlobal.obstacleManager.fishes)
			{
				// A positive x scale must match fromRight for every fish on every step.
				Assert.Equal(fish.transform.localScale.x > 0, fish.fromRight);
				seen.Add(fish);
			}
		}
		Assert.True(seen.Count > 200);
	}

	[Fact]
	public void UnderwaterFish_UncaughtSwimAway_NewOnesCome()
	{
		// With breath distance 10, the dive button works after the 5 s wait.
		GameHost host = Run(0, true, () => Level.balancing.breathDistance = 10, "FishAttachable");
		host.Wait(5);
		host.Tap("diveButton");
		host.Wait(2);
		UnderwaterFish[] first = UnityEngine.Object.FindObjectsOfType(typeof(UnderwaterFish)).Cast<UnderwaterFish>().ToArray();
		Assert.NotEmpty(first);
		host.Wait(6);
		// None of the first underwater fish survive 6 more seconds uncaught, while a newer one is
		// active.
		Assert.All(first, f => Assert.True(f == null));
		Assert.True(Exists("UnderwaterFish"));
	}

	[Fact]
	public void ControlsHintThenObjectives_CoinAndZoneAddToTheRun_BankedAtFirstDeath()
	{
		GameHost host = Run(0, true, null, "FishAttachable");
		host.Wait(3);
		Assert.Contains("DYNAMIC OBJECTIVES", GameHost.OpenDialogs());
		WaitFor(host, () => Exists("Coin0"));
		host.Wait(0.5f);
		host.Trigger("Coin0", "Body");
		host.Wait(2);
		Assert.Equal(1, Level.coinsGathered);
		Assert.Contains("Coins/label: 1", host.Screen());
		WaitFor(host, () => Exists("MediumZone"));
		// The zone's rotation is zeroed before waiting for it to fill. A filled zone must add
		// coins beyond the one picked up.
		host.Find("MediumZone").transform.localEulerAngles = Vector3.zero;
		WaitFor(host, () => PlayGlobal.collectiblesManager.Game_Run_Zones_Filled_Count > 0);
		Assert.True(Level.coinsGathered > 1);
		// Expected bank: saved coins plus this run's coins. The saved total distance must equal
		// the fall distance, rounded.
		float coins = GlobalReference.data.player.coins + Level.coinsGathered;
		Fall(host);
		float distance = Level.distance;
		host.Wait(3);
		Assert.Contains("MAP", GameHost.OpenDialogs());
		Assert.Equal(coins, GlobalReference.data.player.coins);
		Assert.Equal(Mathf.Round(distance), GlobalReference.data.player.totalDistanceRun);
	}

	[Fact]
	public void CoinFormations_TheLastOneComesToo()
	{
		// A 0.2 s spawn interval must bring a third formation, Formation2, within the time WaitFor
		// allows.
		GameHost host = Run(0, true, () => PlayGlobal.collectiblesManager.Coins_Spawn_Every_X_Seconds = 0.2f, "FishAttachable");
		WaitFor(host, () => Exists("Formation2"));
		Assert.True(Exists("Formation2"));
	}

	[Fact]
	public void Characters_ShortOfCoinsOrPeltsNotBought_CoinsFromARunBuyBeaver_ItRunsAndIsKept()
	{
		GameHost host = Menu(() => { Saved.coins = 999; Saved.underwaterTutorialComplete = true; PlayerPrefs.SetString("FishAttachable", "SRMTZE"); });
		// With 999 coins, two taps each on the second and third items buy nothing, so there are
		// still two characters. Then 100 pelts buy the third item for all 100, with coins
		// untouched.
		Play(host, "buttonStoreCharacter", "CharacterItem(Clone)#2", "CharacterItem(Clone)#2", "CharacterItem(Clone)#3", "CharacterItem(Clone)#3");
		Assert.Equal(2, Saved.characters.Count);
		Saved.premiumCurrency = 100;
		host.Tap("CharacterItem(Clone)#3");
		Assert.Equal(0, Saved.premiumCurrency);
		Assert.Equal(999f, Saved.coins);
		Play(host, "STORE/buttonClose", "STORE/buttonClose", "buttonStart", "buttonNo", "MAP/buttonPlay", "BOOSTERS/buttonPlay");
		WaitFor(host, () => Exists("Coin0"));
		host.Wait(0.5f);
		// One coin picked up and saved at the fall makes 999 + 1 = 1000, exactly what the second
		// item costs, since the balance reads 0 after buying it.
		host.Trigger("Coin0", "Body");
		host.Wait(2);
		Fall(host);
		host.Wait(3);
		host = Boot();
		Play(host, "buttonStoreCharacter", "CharacterItem(Clone)#2", "CharacterItem(Clone)#2", "CharacterItem(Clone)#2", "STORE/buttonClose", "STORE/buttonClose", "buttonStart", "MAP/buttonPlay", "BOOSTERS/buttonPlay");
		Assert.Equal(0f, Saved.coins);
		Assert.Equal(CharacterManager.Type.Beaver, Player.type);
		Assert.Equal(PlayLevel.GameState.Playing, Level.currentGameState);
		Boot();
		// After another boot, the bought characters are saved in this order and the Beaver stays
		// selected.
		Assert.Equal(new[] { "Character_Lumberjack", "Character_LumberjackGirl", "Character_Sasquatch", "Character_Beaver" }, Saved.characters.Select(c => c.uid));
		Assert.Equal(CharacterManager.Type.Beaver, Player.type);
	}

	static void Play(GameHost pHost, params string[] pTaps)
	{
		foreach (string tap in pTaps)
		{
			pHost.Tap(tap);
			pHost.Wait(2);
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void MagnetCollider_PullsACoinInOnlyWithTheBooster(bool pMagnet)
	{
		GameHost host = Boosters(() => { Saved.underwaterTutorialComplete = true; PlayerPrefs.SetString("FishAttachable", "SRMTZE"); });
		if (pMagnet)
		{
			host.Tap("Magnet");
			host.Tap("Magnet");
		}
		host.Tap("buttonPlay");
		WaitFor(host, () => Exists("Coin0"));
		host.Wait(0.5f);
		// Only the magnet collider touches the coin, never the body, so the coin counts only with
		// the booster on.
		host.Trigger("Coin0", "MagnetCollider");
		host.Wait(2);
		Assert.Equal(pMagnet ? 1 : 0, Level.coinsGathered);
	}

	[Fact]
	public void DivePrompt_TutorialThenCatch_PeltBankedWhenPauseGoesHome()
	{
		GameHost host = Run(0, false, () =>
		{
			// Removes the first underwater reward entry and resets drop chances before the run.
			// The fish caught later must give exactly one pelt.
			PlayGlobal.underwaterGameManager.rewardmanager.rewards.RemoveAt(0);
			PlayGlobal.underwaterGameManager.rewardmanager.resetRewardsDropChance = true;
		}, "FishAttachable");
		host.Wait(15);
		Assert.Contains("DIVE PROMPT", GameHost.OpenDialogs());
		host.Tap("buttonYes");
		host.Wait(3);
		Assert.Contains("UNDERWATER_TUTORIAL", GameHost.OpenDialogs());
		// Two right taps page through the tutorial before Play starts the dive.
		host.Tap("buttonRight");
		host.Tap("buttonRight");
		host.Tap("buttonPlay");
		host.Wait(1);
		Assert.Equal(PlayLevel.GameState.UnderWater, Level.currentGameState);
		Assert.True(GlobalReference.data.player.underwaterTutorialComplete);
		WaitFor(host, () => Exists("UnderwaterFish("));
		Swipe(host, "UnderwaterFish");
		host.Release();
		host.Wait(2);
		Assert.Contains("Pelts/label: 1", host.Screen());
		int pelts = GlobalReference.data.player.premiumCurrency;
		host.Tap("pauseButton");
		host.Wait(1);
		host.Tap("buttonHome");
		host.Wait(3);
		Assert.Contains("MAP", GameHost.OpenDialogs());
		Assert.Equal(pelts + 1, GlobalReference.data.player.premiumCurrency);
	}

	[Fact]
	public void DiveButton_OnlyWhenFull_ElectraShocks_MeglamouthDropsPelts_AirRunsOut()
	{
		GameHost host = Run(0, true, () =>
		{
			Level.balancing.breathDistance = 10;
			// A spawn chance of 100 gives WaitFor a Meglamouth to find.
			Level.balancing.meglamuthSpawnChance = 100;
			PlayGlobal.underwaterGameManager.obstacleManager.obstacles[0].levels[0].obstacles.RemoveAt(0);
		}, "FishAttachable");
		// Tapped at once, the dive button changes nothing. After 5 s it dives, with no tutorial
		// since that is marked done.
		host.Tap("diveButton");
		Assert.Equal(PlayLevel.GameState.Playing, Level.currentGameState);
		host.Wait(5);
		host.Tap("diveButton");
		host.Wait(2);
		Assert.Equal(PlayLevel.GameState.UnderWater, Level.currentGameState);
		Assert.DoesNotContain("UNDERWATER_TUTORIAL", GameHost.OpenDialogs());
		Swipe(host, "UnderwaterFish_Electra");
		WaitFor(host, () => Player.GetShockedState());
		Assert.True(Player.GetShockedState());
		host.Release();
		WaitFor(host, () => Exists("UnderwaterFish_Meglamouth"));
		host.Wait(1.1f);
		Swipe(host, "UnderwaterFish_Meglamouth_New");
		// The swipe plus three more triggers make four trace hits on one Meglamouth before
		// release, after which pelts must be gathered.
		for (int i = 0; i < 3; i++)
		{
			host.Trigger("Trace", "UnderwaterFish_Meglamouth_New/content");
		}
		host.Release();
		host.Wait(2);
		Assert.True(Level.premiumGathered > 0);
		// Once the air runs out, the run is back in Playing.
		WaitFor(host, () => Level.currentGameState == PlayLevel.GameState.Playing);
		Assert.Equal(PlayLevel.GameState.Playing, Level.currentGameState);
	}
	[Fact]
	public void CoinPackageAndUnderwaterCoins_CreditTheRun_ThenBanked()
	{
		GameHost host = Run(0, true, () =>
		{
			Level.balancing.breathDistance = 10;
			PlayGlobal.underwaterGameManager.rewardmanager.rewards.RemoveAt(1);
			PlayGlobal.underwaterGameManager.rewardmanager.resetRewardsDropChance = true;
		}, "FishAttachable");
		float coins = GlobalReference.data.player.coins;
		Level.distance = 51;
		Level.gameStartRunOffTimer = 10;
		PlayGlobal.rewardsDeliveriesManager.birdTimer = 11;
		host.Wait(1);
		// A Coins_10X delivery must add 40 to 60 coins to the run, and one underwater catch then
		// adds 1 to 4 more. All of it is saved at the fall.
		PlayGlobal.rewardsDeliveriesManager.rewardObject.SetDeliveryReward(RewardsDeliveryData.DeliveryType.Coins_10X);
		host.Tap("CommonBird/Delivery/objectButton");
		host.Trigger("Delivery", "Pivot/Body");
		Assert.InRange(Level.coinsGathered, 40, 60);
		float gathered = Level.coinsGathered;
		host.Wait(4);
		host.Tap("diveButton");
		host.Wait(2);
		WaitFor(host, () => Exists("UnderwaterFish("));
		Swipe(host, "UnderwaterFish");
		host.Release();
		Assert.InRange(Level.coinsGathered, gathered + 1, gathered + 4);
		gathered = Level.coinsGathered;
		WaitFor(host, () => Level.currentGameState == PlayLevel.GameState.Playing);
		Fall(host);
		host.Wait(3);
		Assert.Contains("MAP", GameHost.OpenDialogs());
		Assert.Equal(coins + gathered, GlobalReference.data.player.coins);
	}
}
