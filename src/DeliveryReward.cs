/*
 * Drives one bird package delivery. After 0.25 seconds it registers as the delivery manager's
 * current reward object and listens for taps. A tap during play drops the package, which tweens
 * downward while the bird animates off screen. When the tapped package touches the character, it
 * pays out once: coins, a booster or a stream of fish bucks. Update pauses the tween outside play
 * states, sends the bird away after its lifespan and removes packages that fall out of view. A
 * pause event freezes the bird's animation.
 */
using System;
using UnityEngine;

public class DeliveryReward : MonoBehaviour
{
    /// <summary>
    /// DeliverReward indexes this by the delivery type's numeric value for every type up to
    /// Coins_10X, so those types must map to indices 0 to 2.
    /// </summary>
    private static readonly Range[] COIN_VALUES = new Range[] {
		new Range(10, 20),
		new Range(20, 40),
		new Range(40, 60)
	};

    public BirdHelper birdHelper;

    [HideInInspector]
    public bool birdRight = true;

    /// <summary>
    /// Set by the first valid tap. It makes dropping one-shot and is required before the character
    /// can collect the package.
    /// </summary>
    public bool tapped = false;

    private Transform _Transform;
    private TweenerPosition tweener;

    private RewardsDeliveryData.DeliveryType currentReward;

    private Transform package;

    /// <summary>
    /// Seconds spent in play states. Once it reaches the manager's birdLifeSpan, Update sends the
    /// bird away on each frame.
    /// </summary>
    private float birdLifeTime = 0;

    private ParticleSystem glintParticle;

    public ParticleSystem coinCollect;
    public ParticleSystem bucksCollect;
    private ParticleSystem coinBurst;
    public ParticleSystem collectCoins_Right;
    public ParticleSystem collectCoins_Left;

    public Animator birdAnimator;

    public InputColliderTouchButton objectButton;

    public SpriteRenderer animatedGift;
    public SpriteRenderer GameplayGift;

    [HideInInspector]
    public int fishBucksSpawned;

    private float fishBuckSpawnTimer;

    private bool fishBucksAwarded;
    /// <summary>
    /// Guards OnTriggerEnter so repeated contacts with the character pay out only once.
    /// </summary>
    private bool CollectedReward = false;

    public void Start()
    {
        _Transform = gameObject.transform;
        Events_Set();
        Invoke("AssignPackage", 0.25f);
    }

    public void Update()
    {
        // Time only advances in the Playing and BonusRun states. In any other state the tween is
        // switched off, which freezes the falling package.
        if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing || PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun)
        {
            if (tweener != null && !tweener.active)
                tweener.active = true;

            if (birdLifeTime < PlayGlobal.rewardsDeliveriesManager.birdLifeSpan)
            {
                birdLifeTime += Time.deltaTime;
            }
            else
            {
                BirdExitScreen();
            }

            // tweener exists only after DropPackage, so package is set whenever this runs. The
            // tween ends at y -700, so -500 is passed on the way down.
            if (tweener != null)
                if (package.position.y < -500)
                {
                    PlayGlobal.waterManager.PlaySplashFX(transform.position, 0.5f);
                    Destroy(gameObject);
                }
        }
        else
        {
            if (tweener != null)
                tweener.active = false;
        }
    }

    public void OnDestroy()
    {
        Events_Clear();
    }

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Character" && tapped)
		{
            // Setting the flag before paying out blocks a second payout. Destroying the tweener
            // makes Unity's null check treat it as null, which stops the fall-off test in Update.
            if (!CollectedReward)
            {
                CollectedReward = true;
                PlayGlobal.characterManager.character.PackageHitCharacter();
                DeliverReward();
                GlobalReference.gameServices.Increment_Achievements_Progress_Collect_Packages(1);
                Destroy(tweener);
            }
		}
	}

    /// <summary>
    /// Replaces any reward object the manager already holds. If no manager exists, the tap handler
    /// is never attached.
    /// </summary>
    public void AssignPackage()
    {
        if (PlayGlobal.rewardsDeliveriesManager != null)
        {
            PlayGlobal.rewardsDeliveriesManager.rewardObject = this;
            objectButton.__pressed += Event_ReleasePackage;
        }
    }

    public void SetDeliveryReward(RewardsDeliveryData.DeliveryType deliveryData = RewardsDeliveryData.DeliveryType.Coins_1X)
    {
        currentReward = deliveryData;
    }

    /// <summary>
    /// Swaps to the gameplay sprite and resizes the tap collider. It unparents the object so the
    /// package stops following the bird, sends the bird away, then tweens child 0 from its current
    /// position to y -700 over DeliveryFallTime with a cubic ease-out.
    /// </summary>
    public void DropPackage()
    {
        SwitchRenderedGifts();
        GlobalReference.audio.PlayClip("BIRD PACKAGE DROPPED", "PACKAGE");

        BoxCollider col = null;
        col = objectButton.GetComponent<Collider>() as BoxCollider;
        col.size = PlayGlobal.rewardsDeliveriesManager.giftColliderSize;
        col.center = new Vector3(0.0f, -61.0f, 0.0f);

        gameObject.transform.parent = null;
        BirdExitScreen();

        package = gameObject.transform.GetChild(0);

        tweener = package.gameObject.AddComponent<TweenerPosition>();
        tweener.ease = TweenHelper.EaseType.CubicOut;
        // The inline assignment sets tweener.to and passes the same value as the end point.
        tweener.PlayFromTo(PlayGlobal.rewardsDeliveriesManager.DeliveryFallTime, new Vector3(_Transform.position.x, _Transform.position.y, _Transform.position.z), tweener.to = new Vector3(_Transform.position.x, -700, _Transform.position.z));
    }

    public void DeliverReward()
    {
        if (birdRight == true)
            coinBurst = collectCoins_Right;
        else
            coinBurst = collectCoins_Left;

        // Coin rewards add a rounded random amount from the matching range to the run's gathered
        // coins. They emit one particle per coin from the burst on the bird's side.
        if (currentReward <= RewardsDeliveryData.DeliveryType.Coins_10X)
        {
            coinCollect.Play();
            int coinCount = Mathf.RoundToInt(COIN_VALUES[(int)currentReward].Random());
            PlayGlobal.level.coinsGathered += coinCount;
            EventManager.Get("UI UPDATE CURRENCY").Call(true);
            coinBurst.Emit(coinCount);
            // The burst is unparented so it outlives this object, which is destroyed after 2
            // seconds. The burst is then destroyed after 5 seconds.
            coinBurst.gameObject.transform.parent = null;

            Destroy(coinBurst.gameObject, 5f);
        }
        else
        {
            switch (currentReward)
            {
                case RewardsDeliveryData.DeliveryType.Booster_Shield:
                    // Each booster is activated only if it is not already active.
                    if(GlobalReference.boosterManager.GetShieldActive() == false)
                       GlobalReference.boosterManager.SetShieldActive();
                    break;
                case RewardsDeliveryData.DeliveryType.Booster_Magnet:
                    if (GlobalReference.boosterManager.GetMagnetActive() == false)
                        GlobalReference.boosterManager.SetMagnetActive();
                    break;
                case RewardsDeliveryData.DeliveryType.Booster_ZoneBoosts:
                    if (GlobalReference.boosterManager.GetZoneActive() == false)
                        GlobalReference.boosterManager.SetZoneMultiplierActive();
                    break;
                case RewardsDeliveryData.DeliveryType.Gems:
                    {
                        bucksCollect.Play();
                        float timer = 0;
                        // Schedules one fish-buck spawn every 0.1 seconds. For example, 5 bucks
                        // spawn at 0, 0.1, 0.2, 0.3 and 0.4 seconds. All of them must fall inside
                        // the 2 second lifetime set below.
                        for (int i = 0; i < PlayGlobal.rewardsDeliveriesManager.numberOfFishBucksInDelivery; i++)
                        {
                            {
                                Invoke("SpawnFishBucks", timer);
                                timer += 0.1f;
                            }
                        }
                    }
                    break;
            }
        }
        GlobalReference.objectivesManager.CheckForPackageObjective();
        GameplayGift.GetComponent<Renderer>().enabled = false;
        // The delay leaves time for effects and scheduled spawns before the object is removed.
        Destroy(gameObject, 2f);
    }

    private void SpawnFishBucks()
    {
        PlayGlobal.underwaterGameManager.rewardmanager.CreateReward(gameObject.transform.position, true);
    }

    public virtual void BirdExitScreen()
    {
        if (birdAnimator != null)
        {
            birdAnimator.SetBool("Out", true);
            // Removes the bird's parent object 5 seconds after the exit animation starts.
            Destroy(birdAnimator.gameObject.transform.parent.gameObject, 5f);
        }
    }

    public void SwitchRenderedGifts()
    {
        GameplayGift.enabled = true;
        animatedGift.gameObject.SetActive(false);
    }

    public void Event_ReleasePackage(GameObject pCaller)
    {
        // Taps only count during play, and only the first one drops the package and increments the
        // collected-birds counter.
        if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing || PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun)
        {
            if (!tapped)
            {
                tapped = true;
                DropPackage();
                Analytics.birds_Collected++;
            }
        }
    }

    protected virtual void Events_Set()
    {
        EventManager.AddListener("Scene_Paused", Event_Paused);
    }
    protected virtual void Events_Clear()
    {
        EventManager.RemoveListener("Scene_Paused", Event_Paused);
        // Also detaches the tap handler added in AssignPackage. Removing a handler that was never
        // added has no effect.
        objectButton.__pressed -= Event_ReleasePackage;
    }

    private void Event_Paused(object pParam)
    {
        // The event parameter must be a boxed bool, or the cast throws. Speed 0 freezes the bird's
        // animation until unpause restores it to 1.
        bool isPaused = (bool)pParam;

        if (birdAnimator != null)
        {
            if (isPaused)
            {
                birdAnimator.speed = 0.0f;
            }
            else
            {
                birdAnimator.speed = 1.0f;
            }
        }
    }
}
