// Scene content: the Resources/Global prefab with its start-up objects, global dialogs and audio.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	/// <summary>
	/// Holds every object Register will pass to Fill; Root, Resource and GlobalDialogsPrefab add to
	/// it.
	/// </summary>
	static readonly List<GameObject> built = new List<GameObject>();

	/// <summary>
	/// Clears built and builds Global, whose startUp array lists the manager roots in order. It
	/// registers Global and the Play and Boot scenes, then builds the resource prefabs. Only then
	/// does it fill each built object, so Fill sees every field the setters assigned and adds
	/// placeholders only where fields are still null.
	/// </summary>
	public static void Register()
	{
		built.Clear();
		GameObject global = Obj("Global");
		Add<Global>(global, g => g.startUp = new[]
		{
			Root("DataManager", typeof(DataManager)),
			Root("Game", typeof(Game)),
			GlobalDialogsPrefab(),
			AudioPrefab(),
			Root("PurchaseManager", typeof(PurchaseManager)),
			Root("VideoAdManager", typeof(VideoAdManager)),
			Root("GameServicesManager", typeof(GameServicesManager)),
			Root("WatchKitUnityManager", typeof(WatchKitUnityManager)),
			Root("FaceBookScorePostManager", typeof(FaceBookScorePostManager)),
			Root("OnlinePresenceManager", typeof(OnlinePresenceManager)),
			StoreManagerPrefab(),
			Root("AbilitiesManager", typeof(AbilitiesManager)),
			BoosterManagerPrefab(),
			Root("MultiplierManager", typeof(MultiplierManager)),
			ObjectivesManagerPrefab(),
			Root("GlobalQualityManager", typeof(GlobalQualityManager)),
		});
		built.Add(global);
		Engine.RegisterResource(Global.RESOURCE_PREFAB, global);

		GameObject play = PlayScenePrefab();
		built.Add(play);
		// Each load of the scene instantiates a fresh copy and renames it, dropping the "(Clone)"
		// suffix that Unity adds.
		Engine.RegisterScene("Play", () => UnityEngine.Object.Instantiate(play).name = "Play");
		// Boot is never added to built, so Fill does not touch it.
		GameObject boot = Obj("Boot", null, typeof(Scene));
		Engine.RegisterScene("Boot", () => UnityEngine.Object.Instantiate(boot).name = "Boot");

		ResourcePrefabs();
		foreach (GameObject go in built)
		{
			Fill(go);
		}
	}

	static GameObject Root(string pName, params Type[] pTypes)
	{
		GameObject go = Obj(pName, null, pTypes);
		built.Add(go);
		return go;
	}

	static void Resource(string pPath, GameObject pPrefab)
	{
		built.Add(pPrefab);
		Engine.RegisterResource(pPath, pPrefab);
	}

	/// <summary>
	/// Gives the object an orthographic camera with half-height 384 at the given depth, a Blocker
	/// collider sized to the current screen, and an Overlay child. The manager's source wraps each
	/// dialog, and its event names come from the object name, e.g. GlobalDialogs_Open and
	/// GlobalDialogs_Close.
	/// </summary>
	static T Manager<T>(GameObject pGo, List<Dialog> pDialogs, float pDepth) where T : DialogManager
	{
		Camera cam = Add<Camera>(pGo, c => { c.orthographic = true; c.orthographicSize = 384; c.depth = pDepth; });
		Button<DialogBlocker>(pGo, "Blocker", b => b.GetComponent<BoxCollider>().size = new Vector3(UnityEngine.Screen.width, UnityEngine.Screen.height, 1));
		Child<DialogOverlay>(pGo, "Overlay");
		return Add<T>(pGo, m =>
		{
			m.camera = cam;
			m.source = pDialogs.Select(d => new DialogManager.DialogItem { prefab = d }).ToList();
			m.resources = new List<DialogResource>();
			m.eventNameOpen = pGo.name + "_Open";
			m.eventNameClose = pGo.name + "_Close";
		});
	}

	static List<GameObject> Pages(Dialog pDialog, string pName, int pCount)
	{
		return Children(pDialog.gameObject, pName, pCount);
	}

	/// <summary>
	/// Used for both WELCOME and UNDERWATER_TUTORIAL, with pages page0 to page2 and indicators dot0
	/// to dot2.
	/// </summary>
	static Dialog Welcome(string pName)
	{
		return Dialog<GlobalDialog_Welcome>(pName, d =>
		{
			d.items = Pages(d, "page", 3);
			d.indexShown = Pages(d, "dot", 3);
		});
	}

	/// <summary>
	/// The dialogs are separate root objects. Listing them in built gets them filled, and the
	/// manager reaches them only through its source list.
	/// </summary>
	static GameObject GlobalDialogsPrefab()
	{
		List<Dialog> dialogs = new List<Dialog>
		{
			Dialog<GlobalDialog_Loading>("LOADING", null, false),
			Dialog<GlobalDialogs_Settings>("SETTINGS"),
			Dialog<GlobalDialogs_Credits>("CREDITS"),
			Dialog<GlobalDialogs_Fade>("FADE", null, false),
			Dialog<GlobalDialogs_Message>("MESSAGE"),
			Dialog<GlobalDialog_Store>("STORE", d =>
			{
				d.buttonCategories = Enumerable.Range(0, 3).Select(i => (InputColliderTouchButton)Button<GameUIButtonScaleDown>(d.gameObject, "buttonCategory" + i)).ToList();
				// Dialog created the Animation before running this setter, so these two clips join
				// In, Out, Activate and Deactivate.
				Anim(d.gameObject, ("GlobalDialogs Store Main In", Clip(0.25f)), ("GlobalDialogs Store Main Out", Clip(0.25f)));
			}, false),
			Welcome("WELCOME"),
			Dialog<GlobalDialogs_Transition>("GLOBAL TRANSITION", null, false),
			Welcome("UNDERWATER_TUTORIAL"),
			Dialog<GlobalDialog_CurrencyStore>("CURRENCY STORE", d =>
			{
				d.panels = Pages(d, "panel", 2).ToArray();
				Button<CurrencyStoreItem>(d.panels[0], "COINS_01", i => i.uid = "COINS_01");
				Button<CurrencyStoreItem>(d.panels[1], "PREMIUM_01", i => i.uid = "PREMIUM_01");
			}, false),
			Dialog<GlobalDialog_RateTheGame>("RATE", d =>
			{
				d.pages = Pages(d, "page", 3).ToArray();
				d.buttonGoodTimeYes = Button<InputColliderTouchButton>(d.pages[0], "buttonGoodTimeYes");
				d.buttonGoodTimeNo = Button<InputColliderTouchButton>(d.pages[0], "buttonGoodTimeNo");
				d.buttonRateYes = Button<InputColliderTouchButton>(d.pages[1], "buttonRateYes");
				d.buttonRateNo = Button<InputColliderTouchButton>(d.pages[1], "buttonRateNo");
				d.buttonSupportEmail = Button<InputColliderTouchButton>(d.pages[2], "buttonSupportEmail");
			}),
			Dialog<GlobalDialogs_VideoPending>("VIDEO PENDING"),
			Dialog<GlobalDialog_RewardWatch>("REWARD WATCH", d => Anim(d.gameObject, ("GlobalDialogs WatchReward Text", Clip(1)))),
			Dialog<GlobalDialogs_NoInternetConnection>("NO_INTERNET", null, false),
			Dialog<GlobalDialogs_RewardVideoIncentive>("REWARD VIDEO INCENTIVE"),
			Dialog<GlobalDialog_StoreRewardBird>("REWARD BIRD", d => Bird(Child<StoreReward>(d.gameObject, "StoreReward", r => r.dialogBird = d)), false),
			Dialog<GlobalDialog_ReturnInsentive>("REWARD INSENTIVE", d =>
			{
				d.icons = Pages(d, "icon", 3).ToArray();
				d.particlesSource = Root("ReturnInsentiveParticles", typeof(GlobalDialog_ReturnInsentive_Particles));
			}),
			Dialog<PlayDialogs_RewardEarned>("REWARD EARNED"),
		};
		built.AddRange(dialogs.Select(d => d.gameObject));
		GameObject go = Root("GlobalDialogs");
		Manager<GlobalDialogs>(go, dialogs, 30).global = true;
		return go;
	}

	/// <summary>
	/// Reflects over GlobalAudio's public string constants. Those named CHANNEL_ give channel
	/// names; the rest, apart from CHANGE_ ones, give clip names.
	/// </summary>
	static GameObject AudioPrefab()
	{
		GameObject go = Root("GlobalAudio", typeof(AudioListener));
		string[] consts = typeof(GlobalAudio).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(string)).Select(f => f.Name).ToArray();
		AudioChannel[] channels = consts.Where(n => n.StartsWith("CHANNEL_")).Select(n => (string)typeof(GlobalAudio).GetField(n).GetValue(null)).Select(n => new AudioChannel
		{
			name = n,
			players = Enumerable.Range(0, n == "SFX" ? 12 : n == "MUSIC" || n == "COIN" || n == "FISH" ? 6 : 3).Select(i => Child<AudioPlayer>(go, n + " " + i)).ToArray(),
		}).ToArray();
		// Distinct keeps one clip when several constants share a value. Loop is set for names
		// containing THEME, AMBIENT or LOOP, and for BIRD WING FLAP.
		AudioPlayerClip[] clips = consts.Where(n => !n.StartsWith("CHANNEL_") && !n.StartsWith("CHANGE_")).Select(n => (string)typeof(GlobalAudio).GetField(n).GetValue(null)).Distinct().Select(n => new AudioPlayerClip
		{
			name = n,
			clip = Sound(n, 1f),
			loop = n.Contains("THEME") || n.Contains("AMBIENT") || n.Contains("LOOP") || n == "BIRD WING FLAP",
			volume = new Range(1, 1),
			pan = new Range(0, 0),
			pitch = new Range(1, 1),
		}).ToArray();
		Add<GlobalAudio>(go, a =>
		{
			a.channels = channels;
			a.clips = clips;
			a.dropbags = new AudioDropbag[0];
			a.eventParamDelimeter = "|";
			a.eventNamePlayClip = "PlayClip";
		});
		return go;
	}

	static AudioClip Sound(string pName, float pLength)
	{
		// A mono 44100 Hz clip with no data written; one second gives 44100 samples.
		return AudioClip.Create(pName, (int)(44100 * pLength), 1, 44100, false);
	}

	static GameObject StoreManagerPrefab()
	{
		GameObject go = Root("StoreManager");
		Add<StoreManager>(go, s =>
		{
			s.abilitySource = StoreItem<AbilitiesItem>("AbilitiesItem");
			s.costumeSource = StoreItem<CostumeItem>("CostumeItem");
			s.characterSource = StoreItem<CharacterItem>("CharacterItem");
		});
		return go;
	}

	static GameObject StoreItem<T>(string pName) where T : StoreItem
	{
		// Each store item source is a root object with a BoxCollider and stayActive set.
		GameObject go = Root(pName, typeof(BoxCollider));
		Add<T>(go, i => i.stayActive = true);
		return go;
	}

	static GameObject BoosterManagerPrefab()
	{
		GameObject go = Root("BoosterManager");
		Add<BoosterManager>(go, b =>
		{
			b.shield = new ShieldItem { name = "SHIELD", description = "BLOCKS THREE HITS", cost = 100, shieldCharges = 3 };
			b.magnet = new MagnetItem { name = "MAGNET", description = "PULLS IN COINS", cost = 100 };
			b.zoneBoost = new ZoneBoostItem { name = "ZONE BOOST", description = "DOUBLES ZONE COINS", cost = 100, zoneMultiplier = 2 };
			b.video = new VideoItem { name = "VIDEO", description = "WATCH A VIDEO FOR A BOOSTER", chanceForBooster = 50, coinRewardRange = new Range(10, 50) };
		});
		return go;
	}

	static GameObject ObjectivesManagerPrefab()
	{
		GameObject item = Root("ObjectivesItem", typeof(BoxCollider), typeof(Animator));
		// CompleteObjective has no time, so it fires at the 1-second end, after the shake and
		// disappear sounds at 0.3 s and 0.6 s.
		item.GetComponent<Animator>().AddTriggerClip("Complete", Clip(1, "PlayShakeSFX@0.3", "PlayDisappearSFX@0.6", "CompleteObjective"));
		Add<ObjectivesItem>(item);
		GameObject go = Root("ObjectivesManager");
		Add<ObjectivesManager>(go, o =>
		{
			o.objectivesSource = item;
			o.rewardCoinBase = 50;
			o.rewardMultiplier = 1.5f;
		});
		return go;
	}
}
