/*
 * Drives a single coin from spawn to collection. While uncollected it scrolls left each frame in
 * Playing or BonusRun, and fires animator triggers when it passes far to the left or enters the
 * last quarter of its lifespan. A trigger hit from the character, head, splash or coin colliders
 * counts it on the collectibles manager, detaches it and removes its collider. From then on Update
 * eases it toward the HUD coin target, first toward the magnet container while the magnet booster
 * is active. Once its y is within 5 units of the target it credits value times the coin
 * multiplier, updates objectives and HUD, and destroys itself.
 */
using UnityEngine;
using System;

[Serializable]
public class Collectibles_Coins : MonoBehaviour
{
    private int blinksCount = 3;

    int screenHeight;
    int screenWidth;

    CollectiblesFormation formationManager;

    public DestructionType destructionType = DestructionType.LifeTime;

    float coinStartTime;

    [HideInInspector]
    public Animator coinAnimator;


    Vector3 _position = new Vector3();
    /// <summary>
    /// Base worth before the coin multiplier; CoinTemplate sets it to 1, 5 or 10.
    /// </summary>
    public int value = 5;
    /// <summary>
    /// Seconds the coin lasts under LifeTime destruction; SetCollectibleProperties replaces it.
    /// </summary>
    public float lifeSpan = 3f;
    float lifeSpanTimer;
    float timeAlive = 0;
    public float coinSpeed = 500f;
    public bool moving = true;
    private Transform _transform;

    [HideInInspector]
    public bool MarkedForCollection;

    public float activityDelay = 0.0f;

    GameObject childObject;

    public enum DestructionType
    {

        OffScreen = 0,
        LifeTime = 1,
        Parent = 2,

    }

    bool addedToGlobal = false;

    void Awake()
    {
        _transform = gameObject.transform;
    }

    // Use this for initialization
    void Start()
    {
        screenHeight = Screen.height;
        screenWidth = Screen.width;

        // The prefab must have at least one child, since GetChild(0) is called unconditionally.
        Transform child = gameObject.transform.GetChild(0);
        childObject = child.gameObject;


        // Builds a square 5 units wide around the HUD coin target, e.g. a target at (100, 50)
        // gives x between 97.5 and 102.5 and y between 47.5 and 52.5.
        minXDestructionZone = PlayGlobal.ui.CoinFXEndTarget.position.x - 2.5f;
        minYDestructionZone = PlayGlobal.ui.CoinFXEndTarget.position.y - 2.5f;
        maxXDestructionZone = PlayGlobal.ui.CoinFXEndTarget.position.x + 2.5f;
        maxYDestructionZone = PlayGlobal.ui.CoinFXEndTarget.position.y + 2.5f;

        // Moving coins outside a bonus run are pushed 1000 units right in local space, so they
        // have that much further to scroll left.
        if (moving && PlayGlobal.level.currentGameState != PlayLevel.GameState.BonusRun)
        {
            
            gameObject.transform.localPosition = new Vector3 (gameObject.transform.localPosition.x + 1000,
                                                             gameObject.transform.localPosition.y,
                                                             gameObject.transform.localPosition.z);
            
        }

        coinStartTime = Time.time;
    }

    bool arrivedAtLog;
    float minXDestructionZone;
    float maxXDestructionZone;
    float minYDestructionZone;
    float maxYDestructionZone;

    float lerpValue;
    float animationTime = 0;
    // Grows to 1 and then is reset


    float coinAnimaitonSpeedMultiplier = 0;
    // Is set based on screenheight.


    float tempXposition = 0;
    // Set to a random nuber.
    // Used to add fun factor to Coins on way to collection.


    void Update()
    {
        timeAlive += Time.deltaTime;
        lifeSpanTimer += Time.deltaTime;
        if (MarkedForCollection == false)
        {

            if (moving)
            {
                if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
                {
                    // Moves left by the magnitude of coinFlowSpeed each frame without deltaTime
                    // scaling, so with the default -6 that is 6 units per frame regardless of
                    // frame rate.
                    _transform.Translate(Mathf.Abs(PlayGlobal.collectiblesManager.coinFlowSpeed) * -1, 0, 0);
                }
                else if (PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun)
                {
                    _transform.Translate(Mathf.Abs(PlayGlobal.collectiblesManager.coinFlowSpeed) * -1, 0, 0);
                }
            }




            // The off-screen test comes first, so a coin past x = -2000 gets CollectFail rather
            // than timingOut.
            if (_transform.position.x < -2000.0f)
            {
                if (coinAnimator != null)
                {
                    coinAnimator.SetTrigger("CollectFail");
                }
            }
            else if (lifeSpan - lifeSpanTimer < lifeSpan * 0.25f)
            {
                // timingOut fires once the remaining lifespan drops below a quarter; with lifeSpan
                // 3 that starts after 2.25 seconds, and the trigger is set again every frame
                // afterwards.
                if (coinAnimator != null)
                {
                    coinAnimator.SetTrigger("timingOut");
                }
            }

        }
        else
        { // If Marked For Collection.


            // The Coin has reached the Destruction Zone
            if ((_transform.position.x < maxXDestructionZone) && (_transform.position.x > minXDestructionZone) && (_transform.position.y < maxYDestructionZone) && (_transform.position.y > minYDestructionZone))
            {
                // Destroy takes effect at the end of the frame, so the easing and crediting code
                // below still runs this frame.
                GlobalReference.audio.PlayClip("COIN COLLECT", "COIN");
                PlayGlobal.ui.Update_Top_Hud();
                coinAnimator.SetTrigger("timingOut");
                Destroy(gameObject);
            }





            bool randomVector = false;
            // Gets changed when it is time to get the Coin from the Wildly Random Field
            //(Sets to Destination or lower Y after Coin hits randomized Scatter

            // If the divisor is 0, we need to inherit the proper values
            if (coinAnimaitonSpeedMultiplier == 0)
            {
                // Runs on the first collected frame, while the multiplier is still 0. The
                // multiplier is distance divided by coinSpeed, i.e. seconds of travel: 1000 units
                // at the default 500 gives 2.
                float distanceFromStart;

                // If the magnet is active, it will set the animation time for the Object 
                // Will set it to the terminal destination of the magnet container, not that of the
                // top gui object 

                if (GlobalReference.boosterManager.GetMagnetActive() == false)
                {
                    distanceFromStart = Vector3.Distance(PlayGlobal.ui.CoinFXEndTarget.position, _transform.position);
                    coinAnimaitonSpeedMultiplier = (distanceFromStart / coinSpeed);
                }
                else
                {
                    distanceFromStart = Vector3.Distance(PlayGlobal.logMananger.magnetContainer.transform.position, _transform.position);
                    coinAnimaitonSpeedMultiplier = (distanceFromStart / coinSpeed);
                }
                

                // A random x within 250 units either side, used as the drift target in the early
                // phase.
                tempXposition = UnityEngine.Random.Range(_transform.position.x - 250, _transform.position.x + 250);
            }

            // Lerp the object Smoothly to its designated Destination.

            animationTime += Time.deltaTime;
            // lerpValue is the elapsed fraction of the travel time, e.g. 0.1 seconds into a
            // 2-second trip gives 0.05.
            lerpValue = animationTime / coinAnimaitonSpeedMultiplier;

            // Phases follow lerpValue: with the magnet active the coin heads to the magnet
            // container until 0.13; otherwise it drifts toward tempXposition until 0.06, then
            // eases toward the HUD target. On a 2-second trip 0.06 arrives at 0.12 seconds.
            if (GlobalReference.boosterManager.GetMagnetActive() == true && lerpValue < 0.13f)
            {
                _position.x = TweenHelper.Ease_Linear(_transform.position.x, PlayGlobal.logMananger.magnetContainer.transform.position.x, lerpValue);
                _position.y = TweenHelper.Ease_Linear(_transform.position.y, PlayGlobal.logMananger.magnetContainer.transform.position.y, lerpValue);
                randomVector = true;
            }
            else if (lerpValue < 0.06f)
            {
                _position.x = TweenHelper.Ease_Quadratic_In(_transform.position.x, tempXposition, lerpValue);
                _position.y = TweenHelper.Ease_Linear(_transform.position.y, PlayGlobal.ui.CoinFXEndTarget.position.y, lerpValue);
            }
            else if (randomVector)
            {
                animationTime = 0;
                randomVector = false;

                float distanceFromStart = Vector3.Distance(PlayGlobal.ui.CoinFXEndTarget.position, _transform.position);
                coinAnimaitonSpeedMultiplier = (distanceFromStart / coinSpeed) / 1.25f;
            }
            else
            {
                _position.x = TweenHelper.Ease_Quadratic_Out(_transform.position.x, PlayGlobal.ui.CoinFXEndTarget.position.x, lerpValue);
                _position.y = TweenHelper.Ease_Linear(_transform.position.y, PlayGlobal.ui.CoinFXEndTarget.position.y, lerpValue);
            }


            // Keeps z so only x and y are animated.
            _position.z = _transform.position.z;

            _transform.position = _position;



            // Crediting depends only on vertical distance to the HUD target; addedToGlobal keeps
            // it to a single credit.
            float divergence = Mathf.Abs(_transform.position.y - PlayGlobal.ui.CoinFXEndTarget.position.y);

            if (Mathf.Abs(divergence) < 5 && !addedToGlobal && PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing ||
                 Mathf.Abs(divergence) < 5 && !addedToGlobal && PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun)
            {
                GlobalReference.audio.PlayClip("COIN COLLECT", "COIN");
                // Credits value times the current coin multiplier, e.g. a coin worth 5 under a
                // multiplier of 2 adds 10; the objective check gets the same amount.
                PlayGlobal.level.coinsGathered += (value * GlobalReference.multiplierManager.GetCoinMultiplier());
                GlobalReference.objectivesManager.CheckForCoinObjective(value * GlobalReference.multiplierManager.GetCoinMultiplier());
                EventManager.Get("UI UPDATE CURRENCY").Call(true);
                PlayGlobal.ui.Update_Top_Hud();
                addedToGlobal = true;
                Destroy(gameObject);
            }

        }


    }



    /// <summary>
    /// Switches to LifeTime destruction and stores the lifespan and the formation that owns this
    /// coin.
    /// </summary>
    public void SetCollectibleProperties(CollectiblesFormation pFormationManager, float pLifespan = 3)
    {
        destructionType = DestructionType.LifeTime;
        lifeSpan = pLifespan;
        formationManager = pFormationManager;
    }



    /// <summary>
    /// ClearPreviousCoins in the collectibles manager calls this on every coin in the scene.
    /// </summary>
    public void CollectionFailed()
    {
        coinAnimator.SetTrigger("CollectFail");
    }

    /// <summary>
    /// Only the LifeTime case sets a trigger: once lifeSpanTimer exceeds lifeSpan, an uncollected
    /// coin gets CollectFail.
    /// </summary>
    public void evaluateCoinDestruction()
    {
        switch (destructionType)
        {
            case DestructionType.LifeTime:

                if (lifeSpanTimer > lifeSpan)
                {
                    if (MarkedForCollection == false)
                    {
                        if (coinAnimator != null)
                        {
                            coinAnimator.SetTrigger("CollectFail");
                        }
                    }
                }
                break;

            case DestructionType.OffScreen:
                Vector3 screenPosition = new Vector3(0, 0, 0);
                if (_transform != null)
                {
                    screenPosition = PlayGlobal.game.GetComponent<Camera>().WorldToScreenPoint(_transform.position);
                }
                break;

            case DestructionType.Parent:

                break;
        }

    }

    void OnTriggerEnter(Collider other)
    {

        // Hits during the first 0.3 seconds of the coin's life are ignored.
        if (timeAlive > 0.30f)
        {
            if (other.gameObject.tag == "CoinColliders" || other.gameObject.tag == "Splash" || other.gameObject.tag == "Character" || other.gameObject.tag == "Head")
            {
                if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing || PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun)
                {
                    // MarkedForCollection ensures counting, detaching and collider removal happen
                    // once, while the tag sound below plays on each qualifying hit.
                    if (!MarkedForCollection)
                    {
                        PlayGlobal.collectiblesManager.Game_Run_Coin_CollectedCoins_Count++;

                        // Unparented so its world position no longer follows the parent while
                        // Update eases it to the HUD.
                        transform.parent = null;

                        if (coinAnimator != null)
                        {
                            coinAnimator.SetTrigger("CollectSuccess");
                        }

                        MarkedForCollection = true;

                        UnityHelper.SetLayerRecursively(this.gameObject, 16);

                        if(GetComponent<Collider>() != null)
                        {
                            Destroy(GetComponent<Collider>());
                        }
                    }

                    // Coins worth more than 1 play a separate clip.
                    if (value > 1)
                    {
                        GlobalReference.audio.PlayClip("COIN VALUE COLLECT", "COIN TAGGED");
                    }
                    else
                    {
                        GlobalReference.audio.PlayClip("COIN TAGGED", "COIN TAGGED");
                    }


                    
                }
            }
        }

    }
}
