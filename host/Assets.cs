// Scene content: the prefabs and textures the game loads by Resources path.
using System;
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	/// <summary>
	/// Builds each prefab the game loads by Resources path. Resource registers the path and records
	/// the object in built, so Register can later Fill its still-empty serialized fields. Objects
	/// made with Root are recorded without a path. The background textures go straight to the
	/// engine and are never filled.
	/// </summary>
	static void ResourcePrefabs()
	{
		Resource("Character/Lumberjack", CharacterPrefab("Lumberjack", CharacterManager.Type.Jack));
		Resource("Character/LumberjackGirl", CharacterPrefab("LumberjackGirl", CharacterManager.Type.Jane));
		Resource("Character/Beaver", CharacterPrefab("Beaver", CharacterManager.Type.Beaver));
		Resource("Character/Sasquatch", CharacterPrefab("Sasquatch", CharacterManager.Type.Sasquatch));

		// FishPrefab runs this setter before it assigns the type. fishAnimator points at the root
		// Animator that FishPrefab added.
		Resource("Obstacles/FishAttachable", FishPrefab<FishAttachable>("FishAttachable", Fish.Type.Attachable, new[] { "PlayAttackWarningSFX@0.3" }, f => f.fishAnimator = f.GetComponent<Animator>()));
		// The bomb is made with Root, so it gets filled with the other built objects but has no
		// Resources path; the bomber holds it only as bombSource.
		GameObject bomb = Root("Bomb", typeof(Animator));
		Add<BomberBomb>(bomb, b => b.animator = bomb.GetComponent<Animator>());
		Obj("collider", bomb, typeof(BoxCollider));
		// Each "name@seconds" entry joins the 5-second jump clip next to FishJump at 0.5 s and
		// FishLand at 4.5 s, so SetupBomb and FishJump share a time.
		Resource("Obstacles/FishBomber", FishPrefab<FishBomber>("FishBomber", Fish.Type.Bomber, new[] { "PlayWindUpSFX@0.2", "SetupBomb@0.5", "PlayJumpSFX@0.6", "PlayFallSFX@3" }, f => { f.fishAnimator = f.GetComponent<Animator>(); f.bombSource = bomb; }));
		Resource("Obstacles/FishElectra", FishPrefab<FishElectra>("FishElectra", Fish.Type.Electra, new[] { "PlayChargeSFX@0.3" }, f => f.electraAnimator = f.GetComponent<Animator>()));
		Resource("Obstacles/FishAngler", FishPrefab<FishAngler>("FishAngler", Fish.Type.Angler, new[] { "PlaySplashInSFX@0.4", "PlaySplashOutSFX@4.2" }, f =>
		{
			// The lure is a child with its own Animator and helper. Its 1.5-second Attack trigger
			// clip fires the whip-in event at 0.5 s and the whip-out at 1.2 s.
			GameObject lure = Obj("Lure", f.gameObject, typeof(Animator), typeof(FishAnglerHelper));
			f.anglerAnimator = lure.GetComponent<Animator>();
			f.anglerAnimator.AddTriggerClip("Attack", Clip(1.5f, "PlayAnglerWhipIn@0.5", "PlayAnglerWhipOut@1.2"));
			f.attackTransform = lure.transform;
		}));
		Resource("Obstacles/FishAssassin", FishPrefab<FishAssassin>("FishAssassin", Fish.Type.Assassin, new[] { "PlayAttackWarningSFX@0.3" }, f => f.assassinAnimator = f.GetComponent<Animator>()));
		Resource("Obstacles/FishDriller", FishPrefab<FishDriller>("FishDriller", Fish.Type.Driller, new[] { "PlayDrillDeploySFX@0.8", "PlayDrillStartSFX@1", "PlayDrillActiveSFX@1.2", "StopDrillActiveSFX@3", "StopDrillMovingSFX@3.2", "SetOutroAnimation@3.5" }, f =>
		{
			f.drillerAnimator = f.GetComponent<Animator>();
			Add<FishDrillerHelper>(f.gameObject, h => h.fish = f);
			// Child returns the helper, so the BoxCollider lands on the DrillCollider child, not
			// on the fish root.
			Child<FishDrillerColliderHelper>(f.gameObject, "DrillCollider", h => h.fish = f).gameObject.AddComponent<BoxCollider>();
		}));
		Resource("Obstacles/FishMinnowStinger", FishPrefab<Fish>("FishMinnowStinger", Fish.Type.MinnowStinger, new string[0], null));
		Resource("Obstacles/FishSlimer", FishPrefab<Fish>("FishSlimer", Fish.Type.Slimer, new string[0], null));
		// The Fish component carries the type. A separate FishMeglamouth component on the same
		// root gets the root Animator and the Animator of a new Mouth child.
		Resource("Obstacles/FishMeglamouth", FishPrefab<Fish>("FishMeglamouth", Fish.Type.Meglamouth, new string[0], f => Add<FishMeglamouth>(f.gameObject, m => { m.animator = f.GetComponent<Animator>(); m.meglamouthAnimator = Obj("Mouth", f.gameObject, typeof(Animator)).GetComponent<Animator>(); })));
		foreach (var (fish, text) in new[] { ("FishAttachable", "JUMP OVER THE SNAPPERS!"), ("FishBomber", "WATCH OUT FOR BOMBERS!"), ("FishElectra", "ELECTRAS STUN YOU!"), ("FishAngler", "ANGLERS LURE AND STRIKE!"), ("FishAssassin", "ASSASSINS STRIKE FAST!"), ("FishDriller", "DRILLERS BORE THROUGH THE LOG!"), ("FishMinnowStinger", "STINGERS PUSH YOU OFF BALANCE!"), ("FishSlimer", "SLIMERS MAKE THE LOG SLIPPERY!"), ("FishMeglamouth", "THE MEGLAMOUTH IS COMING!") })
		{
			// Child returns the TextMeshPro on the "text" child, so the parent hop registers the
			// message root, e.g. Messages/FishBomberMessage showing "WATCH OUT FOR BOMBERS!".
			Resource("Messages/" + fish + "Message", Child<TMPro.TextMeshPro>(Obj(fish + "Message"), "text", t => t.text = text).transform.parent.gameObject);
		}

		GameObject ribbon = Obj("AbilityBuffRibbon", null, typeof(AbilityRibbon));
		Obj("anchor", ribbon, typeof(UIScreenAnchor));
		Resource("Art/AbilityBuffRibbon", ribbon);
		foreach (string n in new[] { "Forest", "Winter", "Bonus" }.SelectMany(l => new[] { l + "_Background", l + "_Midground", l + "_Foreground" }))
		{
			// SelectMany yields nine names, such as Forest_Background and Bonus_Foreground. Each
			// becomes a 1x1 texture registered directly with the engine, so it never enters built.
			Texture2D texture = new Texture2D(1, 1);
			texture.name = n;
			Engine.RegisterResource("Art/Backgrounds/" + n, texture);
		}

		foreach (int f in new[] { 1, 2 })
		{
			GameObject formation = Obj("Formation" + f, null, typeof(CollectiblesFormation));
			for (int i = 0; i < 5; i++)
			{
				// In Formation1 every coin has y = 0, giving a row from x 0 to 240. Formation2
				// adds 40 per coin, so coin 4 sits at (240, 160), a rising diagonal.
				CoinPrefab(formation, "Coin" + i, 1).transform.localPosition = new Vector3(i * 60, (f - 1) * i * 40, 0);
			}
			Resource("Collectibles/Coins/CoinPrefabs/Formation" + f, formation);
		}
		foreach (int v in new[] { 1, 5, 10 })
		{
			// The values 1, 5 and 10 give root coins at paths ending Collectible_Coin_1X, _5X and
			// _10X, each coin carrying its value.
			Resource("Collectibles/Coins/IndividualCoins/Collectible_Coin_" + v + "X", CoinPrefab(null, "Collectible_Coin_" + v + "X", v));
		}
		GameObject zone = Obj("MediumZone", null, typeof(Animator), typeof(BoxCollider));
		Add<ZonePrefab>(zone, z => z.animator = zone.GetComponent<Animator>());
		Resource("Collectibles/Zones/MediumZone", zone);
		Resource("Collectibles/Zones/ZoneGraphic", Obj("ZoneGraphic", null, typeof(MeshRenderer)));

		GameObject trace = Obj("Trace", null, typeof(BoxCollider), typeof(Rigidbody));
		trace.tag = "Tracer";
		trace.GetComponent<Rigidbody>().isKinematic = true;
		Resource("Trace/Trace", trace);
		Resource("Obstacles/Underwater/UnderwaterFish", UnderwaterFishPrefab<UnderwaterFish>("UnderwaterFish", null));
		Resource("Obstacles/Underwater/UnderwaterFish_Electra", UnderwaterFishPrefab<UnderwaterFish_Electra>("UnderwaterFish_Electra", f => f.type = UnderwaterFish.Type.Fish_Electra));
		Resource("Obstacles/Underwater/UnderwaterFish_Meglamouth_New", UnderwaterFishPrefab<UnderwaterFish_Meglamouth>("UnderwaterFish_Meglamouth_New", m =>
		{
			m.type = UnderwaterFish.Type.Meglamouth;
			// UnderwaterFishPrefab already added the Animation with Swim, so Anim reuses it and
			// adds this 6-second clip. "Kill" has no time, so it fires at 6 s, after Flee at 5 s.
			Anim(m.gameObject, ("FishSwim_Meglamouth_In", Clip(6, "PlayOpenMouthSFX@0.5", "PlayRoarSFX@0.6", "AnimationInComplete@1", "PlayChompSFX@4.8", "Flee@5", "Kill")));
			Add<UnderwaterFish_MeglamouthHelper>(m.gameObject);
			m.premiumDropSlashRange = new Range(2, 4);
			m.impactSFXVariations = new[] { "FISH MEGLAMOUTH HIT", "FISH MEGLAMOUTH HIT 2", "FISH MEGLAMOUTH HIT 3", "FISH MEGLAMOUTH HIT 4", "FISH MEGLAMOUTH HIT 5" };
		}));
		foreach (string r in new[] { "Reward_Coin", "Reward_Pelt" })
		{
			Resource("Collectibles/UnderwaterRewards/" + r, Obj(r, null, typeof(UnderwaterReward)));
		}

		GameObject bird = Obj("CommonBird");
		// Bird uses the Delivery child's parent as its root, so the Bird object becomes a sibling
		// of Delivery under CommonBird.
		Bird(Child<DeliveryReward>(bird, "Delivery"));
		Resource("RewardsBirds/CommonBird", bird);
		Resource("EventNotifications/EventBanner", Obj("EventBanner", null, typeof(EventBanner)));
		GameObject rewardFormation = Obj("Formation", null, typeof(TweenerPosition), typeof(BonusRunRewardFormation));
		// Obj already added a TweenerPosition, and Add finds it because the type matches exactly,
		// so this configures it instead of adding a second one. It ping-pongs local y between -150
		// and 150 over 2 s.
		Add<TweenerPosition>(rewardFormation, t => { t.playOnStart = true; t.loop = true; t.pingPong = true; t.local = true; t.timeTotal = 2; t.from = new Vector3(0, -150, 0); t.to = new Vector3(0, 150, 0); });
		for (int i = 0; i < 20; i++)
		{
			CoinPrefab(rewardFormation, "Coin" + i, 1).transform.localPosition = new Vector3(i * 60, 0, 0);
		}
		Resource("RewardFormations/Formation", rewardFormation);

		GameObject bonus = Obj("BonusLevel", null, typeof(Animator));
		Add<BonusLevel>(bonus, b => b.anim = bonus.GetComponent<Animator>());
		Resource("Art/BonusLevel", bonus);
		Resource("Art/FriendAvatar", Obj("FriendAvatar", null, typeof(MapFriendAvatar)));
		foreach (MapReward.Type t in new[] { MapReward.Type.Coin, MapReward.Type.Pelt })
		{
			// The enum name forms both the object name and the path, e.g. Map_Coin_New. Add runs
			// the setter at once, so each reward keeps its own t.
			GameObject reward = Obj("Map_" + t + "_New", null, typeof(Animator));
			Add<MapReward>(reward, m => m.type = t);
			Resource("Collectibles/Map/Map_" + t + "_New", reward);
		}
	}

	/// <summary>
	/// Builds the root, a Pivot turned 180 degrees about z, and a Rig with the Animator and
	/// matching Body/Head bones under animationRoot and physicsRoot. The pivot carries the tagged
	/// colliders and two fish anchors, FishAnchor0 and FishAnchor1; the shield is a separate root.
	/// </summary>
	static GameObject CharacterPrefab(string pName, CharacterManager.Type pType)
	{
		GameObject root = Obj(pName);
		GameObject pivot = Obj("Pivot", root);
		pivot.transform.localEulerAngles = new Vector3(0, 0, 180);
		GameObject rig = Obj("Rig", pivot, typeof(Animator), typeof(CharacterAnimationHelper), typeof(CharacterFX));
		GameObject animationRoot = Obj("animationRoot", rig);
		GameObject physicsRoot = Obj("physicsRoot", rig);
		foreach (string bone in new[] { "Body", "Head" })
		{
			Obj(bone, animationRoot);
			Obj(bone, physicsRoot, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>().isKinematic = true;
		}
		Add<CharacterAnimationManager>(rig, m => { m.animationRoot = animationRoot.transform; m.physicsRoot = physicsRoot.transform; });
		Obj("Body", pivot, typeof(BoxCollider)).tag = "Character";
		Obj("Head", pivot, typeof(BoxCollider)).tag = "Head";
		GameObject shield = Root("Shield", typeof(Animator));
		Add<CharacterShield>(shield, s => s.animator = shield.GetComponent<Animator>());
		// DeathAnimationComplete has no time, so it fires at the 0.5-second end of the Death clip.
		shield.GetComponent<Animator>().AddTriggerClip("Death", Clip(0.5f, "DeathAnimationComplete"));
		Add<Character>(root, c =>
		{
			c.type = pType;
			c.animator = rig.GetComponent<Animator>();
			c.CostumeAnimator = Obj("Costume", rig, typeof(Animator)).GetComponent<Animator>();
			c.pivot = pivot;
			c.shieldSource = shield;
			c.fishAnchors = Children(pivot, "FishAnchor", 2).Select(a => a.transform).ToArray();
		});
		AnimationClip intro = Clip(1f, "JumpIntroFinished");
		// The intro is renamed before it becomes the JumpIntro trigger clip; JumpIntroFinished
		// fires at its 1-second end.
		intro.name = PlayGlobal.CHARACTER_ANIMATION_START;
		rig.GetComponent<Animator>().AddTriggerClip("JumpIntro", intro);
		return root;
	}

	/// <summary>
	/// Builds a root with an Animator, an Obstacles-tagged FishHelper child with a BoxCollider that
	/// points back at the fish, and a body child with a Rigidbody. The jump clip becomes the entry
	/// clip.
	/// </summary>
	static GameObject FishPrefab<T>(string pName, Fish.Type pType, string[] pEvents, Action<T> pSet) where T : Fish
	{
		GameObject go = Obj(pName, null, typeof(Animator));
		GameObject helper = Obj("FishHelper", go, typeof(BoxCollider));
		helper.tag = "Obstacles";
		Obj("body", go, typeof(Rigidbody));
		// Add runs pSet here, before the next line assigns the type, so setters must not depend on
		// fish.type.
		T fish = Add<T>(go, pSet);
		fish.type = pType;
		Add<FishHelper>(helper, h => h.fish = fish);
		AnimationClip jump = Clip(5f, new[] { "FishJump@0.5", "FishLand@4.5" }.Concat(pEvents).ToArray());
		jump.name = pName + "Jump";
		// The crossing at jump.length, 5 s, names the FishHelper child, DestroyerAboweWater and
		// OnTriggerEnter.
		jump.AddCrossing(jump.length, "FishHelper", "DestroyerAboweWater", "OnTriggerEnter");
		go.GetComponent<Animator>().SetEntryClip(jump);
		return go;
	}

	static GameObject CoinPrefab(GameObject pParent, string pName, int pValue)
	{
		GameObject coin = Obj(pName, pParent, typeof(BoxCollider), typeof(Animator));
		Obj("graphic", coin, typeof(MeshRenderer));
		Add<Collectibles_Coins>(coin, c => { c.value = pValue; c.coinAnimator = coin.GetComponent<Animator>(); });
		return coin;
	}

	/// <summary>
	/// The content child holds the BoxCollider and an UnderwaterFishHelper that points at the fish.
	/// The 4-second Swim clip crosses content against Destroyer: exit at 1 s, enter at 3 s and exit
	/// at 4 s.
	/// </summary>
	static GameObject UnderwaterFishPrefab<T>(string pName, Action<T> pSet) where T : UnderwaterFish
	{
		GameObject go = Obj(pName);
		GameObject content = Obj("content", go, typeof(BoxCollider));
		AnimationClip swim = Clip(4f);
		swim.AddCrossing(1f, "content", "Destroyer", "OnTriggerExit");
		swim.AddCrossing(3f, "content", "Destroyer", "OnTriggerEnter");
		swim.AddCrossing(4f, "content", "Destroyer", "OnTriggerExit");
		Anim(go, ("Swim", swim));
		T fish = Add<T>(go, f =>
		{
			f.content = content;
			f.aniamtionNames = new[] { "Swim" };
			// The optional setter runs after content and aniamtionNames are assigned, so a prefab
			// can override those defaults.
			if (pSet != null)
			{
				pSet(f);
			}
		});
		Add<UnderwaterFishHelper>(content, h => h.fishController = fish);
		return go;
	}

	/// <summary>
	/// pReward must have a parent, which becomes the root for the Bird sibling. The package sprite
	/// and objectButton go under the reward itself.
	/// </summary>
	static void Bird(DeliveryReward pReward)
	{
		GameObject root = pReward.transform.parent.gameObject;
		Obj("Package", pReward.gameObject, typeof(SpriteRenderer));
		pReward.objectButton = Button<GameUIButtonScaleDown>(pReward.gameObject, "objectButton");
		pReward.birdAnimator = Obj("Bird", root, typeof(Animator), typeof(BirdHelper)).GetComponent<Animator>();
		pReward.birdHelper = pReward.birdAnimator.GetComponent<BirdHelper>();
	}
}
