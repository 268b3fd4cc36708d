// Scene content: the prefabs and textures the game loads by Resources path.
using System;
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	static void ResourcePrefabs()
	{
		Resource("Character/Lumberjack", CharacterPrefab("Lumberjack", CharacterManager.Type.Jack));
		Resource("Character/LumberjackGirl", CharacterPrefab("LumberjackGirl", CharacterManager.Type.Jane));
		Resource("Character/Beaver", CharacterPrefab("Beaver", CharacterManager.Type.Beaver));
		Resource("Character/Sasquatch", CharacterPrefab("Sasquatch", CharacterManager.Type.Sasquatch));

		Resource("Obstacles/FishAttachable", FishPrefab<FishAttachable>("FishAttachable", Fish.Type.Attachable, f => f.fishAnimator = f.GetComponent<Animator>()));
		GameObject bomb = Root("Bomb", typeof(Animator));
		Add<BomberBomb>(bomb, b => b.animator = bomb.GetComponent<Animator>());
		Obj("collider", bomb, typeof(BoxCollider));
		Resource("Obstacles/FishBomber", FishPrefab<FishBomber>("FishBomber", Fish.Type.Bomber, f => { f.fishAnimator = f.GetComponent<Animator>(); f.bombSource = bomb; f.fishAnimator.AddTriggerClip("Attack", Clip(1.5f, "PlayWindUpSFX@0.2", "SetupBomb@0.5")); }));
		Resource("Obstacles/FishElectra", FishPrefab<FishElectra>("FishElectra", Fish.Type.Electra, f => f.electraAnimator = f.GetComponent<Animator>()));
		foreach (var (fish, text) in new[] { ("FishAttachable", "JUMP OVER THE SNAPPERS!"), ("FishBomber", "WATCH OUT FOR BOMBERS!"), ("FishElectra", "ELECTRAS STUN YOU!") })
		{
			Resource("Messages/" + fish + "Message", Child<TMPro.TextMeshPro>(Obj(fish + "Message"), "text", t => t.text = text).transform.parent.gameObject);
		}

		GameObject ribbon = Obj("AbilityBuffRibbon", null, typeof(AbilityRibbon));
		Obj("anchor", ribbon, typeof(UIScreenAnchor));
		Resource("Art/AbilityBuffRibbon", ribbon);
		foreach (string n in new[] { "Forest", "Winter", "Bonus" }.SelectMany(l => new[] { l + "_Background", l + "_Midground", l + "_Foreground" }))
		{
			Texture2D texture = new Texture2D(1, 1);
			texture.name = n;
			Engine.RegisterResource("Art/Backgrounds/" + n, texture);
		}

		GameObject formation = Obj("Formation1", null, typeof(CollectiblesFormation));
		for (int i = 0; i < 5; i++)
		{
			CoinPrefab(formation, "Coin" + i, 1).transform.localPosition = new Vector3(i * 60, 0, 0);
		}
		Resource("Collectibles/Coins/CoinPrefabs/Formation1", formation);
		foreach (int v in new[] { 1, 5, 10 })
		{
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
			Anim(m.gameObject, ("FishSwim_Meglamouth_In", Clip(6, "AnimationInComplete@1", "Flee@5")));
			m.premiumDropSlashRange = new Range(2, 4);
			m.impactSFXVariations = new[] { "FISH MEGLAMOUTH HIT", "FISH MEGLAMOUTH HIT 2", "FISH MEGLAMOUTH HIT 3", "FISH MEGLAMOUTH HIT 4", "FISH MEGLAMOUTH HIT 5" };
		}));
		foreach (string r in new[] { "Reward_Coin", "Reward_Pelt" })
		{
			Resource("Collectibles/UnderwaterRewards/" + r, Obj(r, null, typeof(UnderwaterReward)));
		}

		GameObject bird = Obj("CommonBird");
		Bird(Child<DeliveryReward>(bird, "Delivery"));
		Resource("RewardsBirds/CommonBird", bird);
		Resource("EventNotifications/EventBanner", Obj("EventBanner", null, typeof(EventBanner)));
		GameObject rewardFormation = Obj("Formation", null, typeof(TweenerPosition), typeof(BonusRunRewardFormation));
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
			GameObject reward = Obj("Map_" + t + "_New", null, typeof(Animator));
			Add<MapReward>(reward, m => m.type = t);
			Resource("Collectibles/Map/Map_" + t + "_New", reward);
		}
	}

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
		intro.name = PlayGlobal.CHARACTER_ANIMATION_START;
		rig.GetComponent<Animator>().AddTriggerClip("JumpIntro", intro);
		return root;
	}

	static GameObject FishPrefab<T>(string pName, Fish.Type pType, Action<T> pSet) where T : Fish
	{
		GameObject go = Obj(pName, null, typeof(Animator));
		GameObject helper = Obj("FishHelper", go, typeof(BoxCollider));
		helper.tag = "Obstacles";
		Obj("body", go, typeof(Rigidbody));
		T fish = Add<T>(go, pSet);
		fish.type = pType;
		Add<FishHelper>(helper, h => h.fish = fish);
		return go;
	}

	static GameObject CoinPrefab(GameObject pParent, string pName, int pValue)
	{
		GameObject coin = Obj(pName, pParent, typeof(BoxCollider), typeof(Animator));
		Obj("graphic", coin, typeof(MeshRenderer));
		Add<Collectibles_Coins>(coin, c => { c.value = pValue; c.coinAnimator = coin.GetComponent<Animator>(); });
		return coin;
	}

	static GameObject UnderwaterFishPrefab<T>(string pName, Action<T> pSet) where T : UnderwaterFish
	{
		GameObject go = Obj(pName);
		GameObject content = Obj("content", go, typeof(BoxCollider));
		Anim(go, ("Swim", Clip(4f)));
		T fish = Add<T>(go, f =>
		{
			f.content = content;
			f.aniamtionNames = new[] { "Swim" };
			if (pSet != null)
			{
				pSet(f);
			}
		});
		Add<UnderwaterFishHelper>(content, h => h.fishController = fish);
		return go;
	}

	static void Bird(DeliveryReward pReward)
	{
		GameObject root = pReward.transform.parent.gameObject;
		Obj("Package", pReward.gameObject, typeof(SpriteRenderer));
		pReward.objectButton = Button<GameUIButtonScaleDown>(pReward.gameObject, "objectButton");
		pReward.birdAnimator = Obj("Bird", root, typeof(Animator), typeof(BirdHelper)).GetComponent<Animator>();
		pReward.birdHelper = pReward.birdAnimator.GetComponent<BirdHelper>();
	}
}
