// Scene content: the Play scene, its managers, the HUD and the play dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	/// <summary>
	/// Builds the Play scene hierarchy under one root and returns it: dialogs, game camera, level
	/// settings, HUD, world, underwater section, then the managers. Several steps look up objects
	/// made by earlier steps, by name or by component, so the order of these blocks matters.
	/// </summary>
	static GameObject PlayScenePrefab()
	{
		GameObject play = Obj("Play", null, typeof(Play));
		GameObject dialogs = Obj("PlayDialogs", play);
		Manager<PlayDialogs>(dialogs, PlayDialogsList(), 20);

		// Orthographic size 384 gives a view 768 units tall. At z −100 the camera sits in front of
		// content at z 0, and the MainCamera tag lets Camera.main return it.
		GameObject cam = Obj("GameCamera", play, typeof(Camera), typeof(GameCamera));
		cam.GetComponent<Camera>().orthographic = true;
		cam.GetComponent<Camera>().orthographicSize = 384;
		cam.transform.localPosition = new Vector3(0, 0, -100);
		cam.tag = "MainCamera";
		Add<PlayGame>(cam);

		Add<PlayLevel>(Obj("PlayLevel", play), l =>
		{
			// These balancing values go to PlayLevel. The soundtrack list and the background speed
			// list each have three entries.
			l.balancing = new DataGameBalancing
			{
				breathDistance = 100, breathDistance_PreTutorial = 30, defaultBreathTime = 15, bonusLevelSpeedMultiplier = 1.5f,
				physxHorizontalForce = 400, physxVerticalForce = 400, ragdollModeDuration = 2,
				minigameAnimationSpeed = 0.3f, comboAirMultiplier = 0.5f,
				underwaterFishSpeed = new Range(0.8f, 1.2f), underwaterFishSpeed_Electra = new Range(0.6f, 1), numFishUnderwaterOnDive = new Range(3, 6),
				meglamuthSpawnChance = 30, meglamuthSpawnTime = new Range(0.2f, 0.5f),
				audioVideoProgressionVars = new DataGameBalancing.AudioVideoProgressionVars
				{
					soundTrackNames = new[] { "GAME THEME ONE", "GAME THEME TWO", "GAME THEME THREE" },
					bgAnimSpeeds = new[] { 1f, 1.25f, 1.5f },
				},
			};
			l.ambientEnvironmentTracks = new List<string> { "AMBIENT FOREST", "AMBIENT WINTER", "AMBIENT SWAMP" };
			l.playerForceMax = 1;
			l.palyerForceChargeTime = 1.5f;
			l.playerForceCooldownTime = 1;
			l.gravityMax = 0.8f;
			l.failAngle = 45;
		});

		Hud(play);

		GameObject world = Obj("World", play);
		GameObject log = Obj("Log", world);
		GameObject logObject = Obj("log", log, typeof(Animator), typeof(BoxCollider));
		logObject.tag = "Log";
		GameObject magnet = Obj("magnetContainer", log);
		GameObject magnetCollider = Obj("MagnetCollider", magnet, typeof(BoxCollider));
		magnetCollider.tag = "CoinColliders";
		// The magnet collider covers 800 by 400 units around the log and is 100 deep.
		magnetCollider.GetComponent<BoxCollider>().size = new Vector3(800, 400, 100);
		Add<LogManager>(log, m => { m.log = logObject; m.magnetContainer = magnet; });
		Add<CharacterManager>(Obj("CharacterManager", world));
		Obj("DestroyerAboveWater", world, typeof(BoxCollider)).tag = "DestroyerAboweWater";
		Add<CollectiblesManager>(Obj("Collectibles", world));
		// This finds the Collectibles object made on the line above, so the two lines must stay in
		// this order. It gets a single zone manager that holds every zone profile.
		Add<ZoneProfiles>(world.transform.Find("Collectibles").gameObject, z => z.zoneManagers = new[] { new ZoneManager { zoneProfiles = Zones() } });
		Add<ObstacleManager>(Obj("ObstacleManager", world), o =>
		{
			// Each Level call takes one fish list per tier, in Easy, Medium, Hard order.
			o.levels = new LevelDifficulties { levels = new List<LevelDifficulties.Level>
			{
				Level("Forest", new[] { "FishAttachable", "FishBomber", "FishAngler" }, new[] { "FishAttachable", "FishElectra", "FishAssassin", "FishMinnowStinger" }, new[] { "FishAttachable", "FishBomber", "FishDriller", "FishSlimer", "FishMeglamouth" }),
				Level("Winter", new[] { "FishAttachable", "FishElectra", "FishMinnowStinger" }, new[] { "FishAttachable", "FishBomber", "FishAngler", "FishSlimer" }, new[] { "FishAttachable", "FishElectra", "FishAssassin", "FishDriller", "FishMeglamouth" }),
			} };
			// Makes one intro wave for each Fish.Type name except the first in declaration order.
			// Each wave is tier 2 with a single fish whose resource is "Fish" plus the name.
			// Traced through Wave, tier 2 gives spawn caps 2 to 3, coin speed −8 and 100 percent
			// for that fish.
			o.introWaves = Enum.GetNames(typeof(Fish.Type)).Skip(1).Select(t => Wave("Fish" + t, 2, "Fish" + t)).ToList();
		});
		Add<PaningBgManager>(Obj("Background", world), b =>
		{
			// The three renderers are found by child name. Index 0 becomes the background and
			// index 1 the middleground.
			b.renderers = new[] { "background", "midground", "foreground" }.Select(n => Child<MeshRenderer>(b.gameObject, n)).ToArray();
			b.background = b.renderers[0];
			b.middleground = b.renderers[1];
			b.speedUpTimeMultiplier = b.stopTimeMultiplier = 1;
			b.bonusBGSpeedMultiplier = 1.5f;
			b.transitionRange = new Range(0, 1);
			Anim(b.gameObject, ("Game Background Out", Clip(1)), ("Game Background In", Clip(1)));
		});

		Underwater(play);

		GameObject managers = Obj("Managers", play);
		// Each manager type gets its own child of Managers, named after the type.
		foreach (Type t in new[] { typeof(MessageManager), typeof(OnRampTutorialManager), typeof(WaterImpulseManager), typeof(TutorialOverlayManager), typeof(PreviousCurrenciesAndDistances), typeof(DebugManager), typeof(MeglamouthManager), typeof(GameRewardsManager), typeof(MapPlayerSimple) })
		{
			Obj(t.Name, managers, t);
		}
		// The lookup depends on the loop above naming each object with t.Name.
		Add<GameRewardsManager>(managers.transform.Find("GameRewardsManager").gameObject, g => { g.goldCoinRewards = new List<int> { 500, 1000, 2000 }; g.fishBuckRewards = new List<int> { 5, 10, 20 }; });
		// Each of the three bird types gets spawn chance 100 and one payload for each DeliveryType
		// value, each at delivery chance 10.
		Add<RewardsDeliveries>(Obj("RewardsDeliveries", managers), r => r.DeliveriesSet = new[] { RewardsDeliveriesManager.birdTypes.commonBird, RewardsDeliveriesManager.birdTypes.RareBird, RewardsDeliveriesManager.birdTypes.bonusBird }.Select(b => new RewardsDeliveriesManager
		{
			birdName = b.ToString(),
			birdType = b,
			spawnChance = 100,
			payloads = Enum.GetValues(typeof(RewardsDeliveryData.DeliveryType)).Cast<RewardsDeliveryData.DeliveryType>().Select(p => new RewardsDeliveryData { name = p.ToString(), deliveryItem = p, DeliveryChance = 10 }).ToList(),
		}).ToList());
		Add<EventsNotificationManager>(Obj("EventsNotificationManager", managers), e =>
		{
			// Makes one banner for each EventTypes value, titled with the upper-cased value name
			// and given an empty description.
			e.Events = Enum.GetValues(typeof(EventBannerData.EventTypes)).Cast<EventBannerData.EventTypes>().Select(t => new EventBannerData { eventType = t, eventTitle = t.ToString().ToUpper(), eventDescription = "" }).ToList();
			e.levelUnlockPrompts = new List<LevelUnlockNotificationData> { new LevelUnlockNotificationData { name = "FOREST" }, new LevelUnlockNotificationData { name = "WINTER" } };
		});
		Obj("LevelManager", managers, typeof(LevelManager));
		GameObject bonus = Obj("BonusLevelManager", managers);
		// A single bonus formation worth 20 coins.
		Add<BonusRunRewardManager>(bonus, r => r.dataFormations = new DataFormationsBonus { dataFormationBonus = new List<DataFormationBonus> { new DataFormationBonus { resource = "Formation", totalCoins = 20 } } });
		// This reads the BonusRunRewardManager added on the line above, so that line must run
		// first.
		Add<BonusLevelManager>(bonus, m => m.bonusRewardManager = bonus.GetComponent<BonusRunRewardManager>());
		return play;
	}

	/// <summary>
	/// Turns one fish list per tier into a level. The list index picks both the tier name and the
	/// tier number passed to Wave, so more than three lists would index past the tiers array and
	/// throw. Each tier gets two waves: "snappers" with only the first fish of its list and "mixed"
	/// with all of them. For example, Forest Easy gives "Easy snappers" with FishAttachable and
	/// "Easy mixed" with three fish.
	/// </summary>
	static LevelDifficulties.Level Level(string pName, params string[][] pTierFish)
	{
		string[] tiers = { "Easy", "Medium", "Hard" };
		return new LevelDifficulties.Level { name = pName, tiers = pTierFish.Select((f, i) => new DifficultyTiers { name = tiers[i], difficulties = new List<LevelDifficulty> { Wave(tiers[i] + " snappers", i, f[0]), Wave(tiers[i] + " mixed", i, f) } }).ToList() };
	}

	/// <summary>
	/// Higher tiers get lower spawn caps and a faster coin speed: tier 0 gives caps 3 to 5 and
	/// speed −6, tier 1 gives 2.5 to 4 and −7, tier 2 gives 2 to 3 and −8. The spawn percentage
	/// uses integer division, so three fish get 33 each (99 in all), four get 25 and five get 20.
	/// </summary>
	static LevelDifficulty Wave(string pName, int pTier, params string[] pFish)
	{
		return new LevelDifficulty
		{
			name = pName,
			spawnCaps = new Range(3 - pTier * 0.5f, 5 - pTier),
			coinMovementSpeed = -6 - pTier,
			distanceDifficultyTrigger = 30,
			obstacles = pFish.Select(f => new Obstacles { type = Obstacles.Type.Fish, resource = f, spawnPercentage = 100 / pFish.Length }).ToList(),
		};
	}

	/// <summary>
	/// Makes one profile per zoneTypes value in declaration order. The first three get speed 0 and
	/// the rest get speed 20. The coin reward cycles 2, 10, 20 by index, so index 3 gets 2 again
	/// and index 4 gets 10.
	/// </summary>
	static ZoneProfileData[] Zones()
	{
		return Enum.GetValues(typeof(ZoneProfileData.zoneTypes)).Cast<ZoneProfileData.zoneTypes>().Select((t, i) => new ZoneProfileData
		{
			zoneType = t,
			lifeSpan = 8,
			fillTime = 2,
			speed = i < 3 ? 0 : 20,
			ranges = new[] { new Vector2(-40, 40) },
			CoinRewardValue = new[] { 2, 10, 20 }[i % 3],
		}).ToArray();
	}

	static void Hud(GameObject pPlay)
	{
		// The HUD has its own orthographic camera, the same size as the game camera. Its depth of
		// 10 makes it render after cameras with lower depth.
		GameObject hud = Obj("PlayUI", pPlay, typeof(Camera));
		Add<Camera>(hud, c => { c.orthographic = true; c.orthographicSize = 384; c.depth = 10; });
		string[] states = { "UI Main", "UI Record", "UI Play" };
		// Produces six 0.25-second clips, an In and an Out for each of the three UI states, such
		// as "UI Main In" and "UI Main Out".
		Anim(hud, states.SelectMany(s => new[] { (s + " In", Clip(0.25f, "Event_Animation_In")), (s + " Out", Clip(0.25f, "Event_Animation_Out")) }).ToArray());
		GameObject debug = Obj("Debug", hud);
		Add<PlayUI>(hud, u =>
		{
			u.breathMeterMnrg = Child<BreathMeterManager>(hud, "BreathMeter");
			u.rewardMultiplierUI = Child<UnderwaterRewardMultiplierUI>(hud, "RewardMultiplier");
			// Makes the Show clip the Animation's default clip.
			Anim(u.rewardMultiplierUI.gameObject, ("Show", Clip(1))).clip = u.rewardMultiplierUI.GetComponent<Animation>()["Show"].clip;
			u.coinCurrency = Child<GameUICurrency>(hud, "Coins", c => c.type = DataStore.Type.Coins);
			u.premiumCurrency = Child<GameUICurrency>(hud, "Pelts", c => { c.type = DataStore.Type.Premium; c.label = Child<TMPro.TextMeshPro>(c.gameObject, "label"); });
			// Copies the label assigned on the line above, so that assignment must come first.
			u.premiumCurrencyLabel = u.premiumCurrency.label;
			u.difficultyName = Child<TMPro.TextMeshPro>(debug, "difficultyName");
			u.difficultyDistanceCounter = Child<TMPro.TextMeshPro>(debug, "difficultyDistanceCounter");
			// In one expression, creates the notification object, stores it, and uses it as the
			// parent of its text.
			u.objectivesNotificationText = Child<TMPro.TextMeshPro>(u.objectivesNotification = Obj("objectivesNotification", hud), "objectivesNotificationText");
		});
		Add<DistanceScoreRewardFX>(Obj("DistanceScore", hud), d =>
		{
			d.gameObjectDistanceObject = Obj("DistancePop", d.gameObject);
			d.Distancetext = Child<TMPro.TextMeshPro>(d.gameObjectDistanceObject, "Distancetext");
			// The distance pop starts hidden.
			d.gameObjectDistanceObject.SetActive(false);
		});
		Add<PlayerInputManager>(Obj("PlayerInput", hud));
	}

	static void Underwater(GameObject pPlay)
	{
		GameObject root = Obj("Underwater", pPlay);
		Obj("Destroyer", root, typeof(BoxCollider)).tag = "Destroyer";
		GameObject transition = Obj("Transition", root);
		// The transition object holds both the dive animation and the return animation. The
		// transition manager is added to this same object further down.
		Anim(transition, ("DiveUnderwater", Clip(1.5f, "UpsideDown@0.75", "TransitionDiveComplete")), ("BackToLog", Clip(1.5f, "RightsideUp@0.75", "TransitionBackToLodComplete")));
		Add<UnderwaterGameManager>(root, m =>
		{
			m.inputManager = Child<UnderwaterInputManager>(root, "Input");
			// Sets up one obstacle level with one difficulty: spawn rate 1 to 2 and at most 8
			// fish. The plain fish has chance 80 and the Electra variant has chance 20.
			m.obstacleManager = Child<UnderwaterObstacleManager>(root, "Obstacles", o => o.obstacles = new List<DataUnderwaterObstaclesLevel>
			{
				new DataUnderwaterObstaclesLevel { name = "L0", levels = new List<DataUnderwaterObstacles>
				{
					new DataUnderwaterObstacles { name = "D0", spawnRate = new Range(1, 2), totalAllowedFish = 8, chanceToSpawnFishAtCharacterLevel = 50, obstacles = new List<DataUnderwaterObstacle> { new DataUnderwaterObstacle { name = "FISH", resource = "UnderwaterFish", chance = 80 }, new DataUnderwaterObstacle { name = "ELECTRA", resource = "UnderwaterFish_Electra", chance = 20 } } },
				} },
			});
			// Coins drop with chance 3 and pay 1 to 5. Pelts drop with chance 1 and pay exactly 1.
			m.rewardmanager = Child<UndreWaterRewardManager>(root, "Rewards", r => r.rewards = new List<DataRewardUnderwater>
			{
				new DataRewardUnderwater { name = "COIN", type = DataRewardUnderwater.Type.Coin, resource = "Reward_Coin", dropChance = 3, rewardRange = new Range(1, 5) },
				new DataRewardUnderwater { name = "PELT", type = DataRewardUnderwater.Type.Pelt, resource = "Reward_Pelt", dropChance = 1, rewardRange = new Range(1, 1) },
			});
			m.transitionManager = Add<UnderwaterTransitionManager>(transition);
		});
	}

	/// <summary>
	/// Lists every Play dialog with its name and setup. Before returning, it appends their
	/// GameObjects to built.
	/// </summary>
	static List<Dialog> PlayDialogsList()
	{
		List<Dialog> list = new List<Dialog>
		{
			Dialog<PlayDialogs_MainMenu>("MAIN MENU", null, false),
			Dialog<PlayDialogs_CharacterSelect>("CHARACTER SELECT", d => d.buttons = new List<SelectDialogItem>
			{
				Button<SelectMaleDialogItem>(d.gameObject, "SelectMaleDialogItem", i => i.stayActive = true),
				Button<SelectFemaleDialogItem>(d.gameObject, "SelectFemaleDialogItem", i => i.stayActive = true),
			}, false),
			Dialog<PlayDialogs_Settings>("SETTINGS", d => { d.sliderMusic = Button<InputColliderTouchSlider>(d.gameObject, "sliderMusic", s => s.offset = new Vector2(200, 0)); d.sliderSFX = Button<InputColliderTouchSlider>(d.gameObject, "sliderSFX", s => s.offset = new Vector2(200, 0)); }, false),
			Dialog<PlayDialogs_Credits>("CREDITS", null, false),
			Dialog<PlayDialogs_PrivacyPolicy>("PRIVACY POLICY", null, false),
			Dialog<PlayDialogs_Legal>("LEGAL", null, false),
			Dialog<PlayDialogs_DebugMenu>("DEBUG_MENU", d =>
			{
				// The level slider snaps to the number of DataLevel elements in the resource XML
				// minus one, so three levels give a snap count of 2. The file is read while
				// building, and XDocument.Load throws if the file is missing.
				d.SliderLevelSelector = Button<InputColliderTouchSlider>(d.gameObject, "SliderLevelSelector", s => { s.offset = new Vector2(200, 0); s.snapCount = System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(Engine.resourcesFolder, DataManager.RESOURCE_DATA + ".xml")).Descendants("DataLevel").Count() - 1; });
				// The distance modifier slider gets a snap count of 5000.
				d.Slider_DebugDisanceModifier = Button<InputColliderTouchSlider>(d.gameObject, "Slider_DebugDisanceModifier", s => { s.offset = new Vector2(200, 0); s.snapCount = 5000; });
			}),
			Dialog<PlayDialogs_RemoveAds>("REMOVE ADS", null, false),
			Dialog<PlayDialogs_Boosters>("BOOSTERS", d => d.buttons = Enum.GetValues(typeof(BoosterDialogItem.Type)).Cast<BoosterDialogItem.Type>().Select(t => Button<BoosterDialogItem>(d.gameObject, t.ToString(), i => { i.type = t; i.stayActive = true; })).ToList()),
			Map(),
			Dialog<PlayDialogs_PauseMenu>("PAUSE MENU"),
			Dialog<PlayDialogs_DynamicObjectives>("DYNAMIC OBJECTIVES", d => d.blocker = false, false),
			Dialog<PlayDialogs_PromptToDive>("DIVE PROMPT"),
			Dialog<PlayDialogs_IntroduceObstacle>("OBSTACLE WARNING"),
			Dialog<PlayDialogs_LoadingAsset>("LOADING ASSET", null, false),
			Dialog<PlayDialogs_ReplayBonusConfirmation>("REPLAY BONUS RUN"),
			Dialog<PlayDialogs_SaveMe>("SAVE ME"),
			Dialog<PlayDialogs_TutorialGameOver>("TUTORIAL GAME OVER"),
			Dialog<DialogAlert>("VIDEO UNAVAILABLE", d => d.buttonClose = Obj("buttonClose", d.gameObject, typeof(BoxCollider))),
		};
		built.AddRange(list.Select(d => d.gameObject));
		return list;
	}

	/// <summary>
	/// Builds the map dialog: its UI animation, a map with two levels, padding anchors, one part
	/// and a vertical dragger, plus an info panel and three gift buttons.
	/// </summary>
	static Dialog Map()
	{
		return Dialog<PlayDialogs_Map>("MAP", d =>
		{
			Animation ui = Anim(d.gameObject, ("Map Animation UI IN", Clip(0.5f)));
			GameObject map = Obj("Map", d.gameObject, typeof(MapAvatarSorter));
			d.mapManager = Add<MapManager>(map, m =>
			{
				// m.levels is filled before the dragger below reads its length.
				m.levels = Enumerable.Range(0, 2).Select(i => Child<MapLevel>(map, "Level" + i)).ToArray();
				m.player = Child<MapPlayerSimple>(map, "MapPlayer");
				m.achoredPaddingsLeft = Children(map, "paddingLeft", 1).ToArray();
				m.achoredPaddingsRight = Children(map, "paddingRight", 1).ToArray();
				m.parts = new[] { new MapManager.MapPart { asset = Obj("part0", map), bounds = new Range(-1000, 1000) } };
				// The drag range runs from MAP_Y_OFFSET times the level count, here twice the
				// offset, up to 0.
				m.dragger = Button<InputColliderTouchDragger>(map, "dragger", g => g.rangeY = new Range(MapManager.MAP_Y_OFFSET * m.levels.Length, 0));
			});
			d.mapInfoPanel = Child<MapInfoPanelManager>(map, "InfoPanel");
			Child<AbilityRibbonManager>(d.gameObject, "AbilityRibbons");
			// Makes the panel's In clip its default clip.
			Anim(d.mapInfoPanel.gameObject, ("Map Animation Info Panel In", Clip(0.5f, "AnimateInCompete")), ("Map Animation Info Panel Out", Clip(0.5f, "Animation_Out_Completed"))).clip = d.mapInfoPanel.GetComponent<Animation>()["Map Animation Info Panel In"].clip;
			// The panel is also given the dialog's UI animation made at the top of this method.
			d.mapInfoPanel.anim = ui;
			// One reward button object is shared as the reward source of all three gifts.
			GameObject reward = Root("RewardButton", typeof(BoxCollider), typeof(RewardButton));
			// Gifts gift0 to gift2 get reward indexes 0 to 2.
			d.giftObjects = Enumerable.Range(0, 3).Select(i => Child<LevelRewardsButtonController>(d.gameObject, "gift" + i, g => { g.rewardIndex = i; g.rewardSource = reward; })).ToList();
		}, false);
	}
}
