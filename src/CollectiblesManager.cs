/*
 * Spawns and tracks a run's collectibles and reports their telemetry. Awake registers this
 * instance in PlayGlobal, and Start loads the coin formation prefabs, the zone prefab and the
 * three single-coin prefabs from Resources. Each frame after the start run-off and the first
 * tutorial phase, and outside a bonus run, Update spawns a random coin formation every
 * Coins_Spawn_Every_X_Seconds and, when no zone is live, a zone every Zones_Spawn_Every_X_Seconds,
 * once distance passes the starting points. ResetRevealedThresholdsList submits run analytics,
 * destroys live coins and zones and zeroes per-run counters. RemoveAboveWaterCollectibles does the
 * clearing without the reporting.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class CollectiblesManager : MonoBehaviour
{
    const string PATH_Coins_Multiple = "Collectibles/Coins/CoinPrefabs/";
    const string PATH_Zones = "Collectibles/Zones/";
    const string PATH_Zone_Graphic = "Collectibles/Zones/ZoneGraphic";

    public const string Path_1X_Coin = "Collectibles/Coins/IndividualCoins/Collectible_Coin_1X";
    public const string Path_5X_Coin = "Collectibles/Coins/IndividualCoins/Collectible_Coin_5X";
    public const string Path_10X_Coin = "Collectibles/Coins/IndividualCoins/Collectible_Coin_10X";
    private ZoneProfiles zoneProfilesManager;

    [HideInInspector]
    public GameObject coin_1X;
    [HideInInspector]
    public GameObject coin_5X;
    [HideInInspector]
    public GameObject coin_10X;

    [HideInInspector]
    public int Game_Run_Zone_Count;
    [HideInInspector]
    public int Game_Run_Zones_Started_Count;
    [HideInInspector]
    public int Game_Run_Zones_Filled_Count;

    [HideInInspector]
    public float Game_Run_Coin_CollectedCoins_Count;
    [HideInInspector]
    public float Game_Run_Coin_Count_ZoneReward_Count;
    [HideInInspector]
    public int Game_Run_TotalCoinCount;
    [HideInInspector]
    public float Game_PlaySession_TotalCoinCount;





    /// <summary>
    /// Filled in Start from every asset under the coin-prefabs folder; CreateCoins indexes it at
    /// random, so it must be non-empty and hold GameObjects.
    /// </summary>
    object[] coinPrefabs = new object[] { };
    object[] ZonePrefabNames = new object[] { };

    /// <summary>
    /// The single zone prefab that every procedural zone is cloned from.
    /// </summary>
    GameObject zoneSource;

    /// <summary>
    /// Per-frame scroll distance for moving coins; coins use its magnitude, so its sign has no
    /// effect.
    /// </summary>
    public float coinFlowSpeed = -6.0f;

    string PATH_Coins_Single = "Collectibles/Coins/IndividualCoins/Collectible_Coin";

    int zoneType;
    ZoneManager.zoneDifficulties proceduralZone = ZoneManager.zoneDifficulties.EASY;

    /// <summary>
    /// Distance a run must exceed before coin formations spawn; CompletedTutorialOnRamp lowers it
    /// to 10 and SetBonusRunParameters to 0.
    /// </summary>
    [HideInInspector]
    public int StartingPointForProceduralCoins = 200;
    /// <summary>
    /// Distance before zones spawn; lowered to 25 once the tutorial is complete.
    /// </summary>
    [HideInInspector]
    public int StartingPointForProceduralZones = 400;

    /// <summary>
    /// Spawned formations, kept so resets can destroy them; entries may already be destroyed, which
    /// the null checks when clearing allow for.
    /// </summary>
    List<GameObject> activeCoinPrefabs = new List<GameObject>();
    /// <summary>
    /// Live zones; Update only spawns a zone while this list is empty, so it holds at most one zone
    /// from this spawner.
    /// </summary>
    [HideInInspector]
    public List<GameObject> activeZonePrefabs = new List<GameObject>();

    /// <summary>
    /// Both timers advance only while the state is Playing and are zeroed when their spawn fires.
    /// </summary>
    float zoneSpawnTimer;
    float coinSpawnTimer;

    public float Coins_Spawn_Every_X_Seconds = 7.0f;
    public float Zones_Spawn_Every_X_Seconds = 25.0f;

    private Vector3 coinVector = new Vector3(0, 0, 0);
    private Vector3 zoneVector = new Vector3(0, 0, 0);

    /// <summary>
    /// Latches so SetBonusRunParameters runs once, on the first Update in BonusRun.
    /// </summary>
    bool setBonusRunRules;
    int highestIndividualCoinThresholdReached = 0;
    int highestCoinPrefabThresholdReached = 0;
    int lastProceduralCoinNumberCheckedAgainst = 0;
    int highestZonePrefabThresholdReached = 0;
    int lastProceduralZoneNumberCheckedAgainst = 0;

    int zoneProfilesIndex;
    int zoneTypeIndex;


    ZoneProfileData newZone;

    bool completedTutorial = false;

    void Awake()
    {
        // Registered in Awake, before any Start runs, so coins and templates can reach this
        // instance through PlayGlobal.
        PlayGlobal.collectiblesManager = this;
    }

    // Use this for initialization
    void Start()
    {
        coinPrefabs = Resources.LoadAll(PATH_Coins_Multiple);

        zoneSource = Resources.Load("Collectibles/Zones/MediumZone") as GameObject;

        // CoinTemplate.SetCoinProperties reads these fields, so they must be loaded before any
        // template spawns a coin.
        coin_1X = Resources.Load(Path_1X_Coin) as GameObject;
        coin_5X = Resources.Load(Path_5X_Coin) as GameObject;
        coin_10X = Resources.Load(Path_10X_Coin) as GameObject;

        // A returning player who finished the intro tutorial gets the lower starting distances
        // from the first run.
        if (GlobalReference.data.player.gameIntroTutorialComplete)
        {
            CompletedTutorialOnRamp();
        }

        zoneProfilesManager = this.gameObject.GetComponent<ZoneProfiles>();

        // Spawns the zone graphic far off screen at (90000, 90000) and destroys that copy 0.1
        // seconds later.
        GameObject graphicToLoad = Resources.Load(PATH_Zone_Graphic) as GameObject;
        Vector3 vectorToSpawnGraphic = new Vector3(90000, 90000, 0);
        GameObject offScreenGraphic = Instantiate(graphicToLoad, vectorToSpawnGraphic, Quaternion.identity);
        if (offScreenGraphic != null) { Destroy(offScreenGraphic, 0.1f); }
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun && setBonusRunRules == false)
        {
            setBonusRunRules = true;
            SetBonusRunParameters();
        }

        // Spawning from Update needs the run-off timer past its limit, a state other than BonusRun
        // and the first tutorial phase done.
        if (PlayGlobal.level.gameStartRunOffTimer > PlayGlobal.level.gameStartRunOffTime)
        {
            if (PlayGlobal.level.currentGameState != PlayLevel.GameState.BonusRun)
            {
                if (PlayGlobal.tutorialManager.completedFirstPhase) // Pause preventing collectible instatiation until first phase is complete.
                {
                    // Called every frame; CreateCoins does its own timer check, so most calls
                    // spawn nothing.
                    InstantiateCoins();



                    // The 5-second test is followed by InstantiateProceduralZones requiring the
                    // timer above Zones_Spawn_Every_X_Seconds (25 by default), so it only decides
                    // anything when that setting is below 5.
                    if (activeZonePrefabs.Count == 0 && zoneSpawnTimer > 5.0f)
                    {
                        InstantiateZones();
                    }

                    if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
                    {
                        // Timers run only in Playing, so any other state freezes both spawn
                        // countdowns.
                        zoneSpawnTimer += Time.deltaTime;
                        coinSpawnTimer += Time.deltaTime;
                    }
                }
            }
        }



    }


    public void SetBonusRunParameters()
    {
        // A bonus run lets coin formations spawn from distance 0.
        StartingPointForProceduralCoins = 0;

    }


    #region Coin Spawning
    public void InstantiateCoins()
    {
        // In Playing, coins also wait until distance passes StartingPointForProceduralCoins; in
        // BonusRun there is no distance check.
        if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
        {
            if (PlayGlobal.level.distance > StartingPointForProceduralCoins)
            {
                InstantiateProcedurallyGeneratedCoins();
            }
        }

        else if (PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun)
        {
            InstantiateProcedurallyGeneratedCoins();
        }
    }


    public void InstantiateProcedurallyGeneratedCoins()
    {
        CreateCoins();
    }

    public void CreateCoins()
    {
        // Distance rounded to the nearest whole number, stored as the last coin spawn point.
        int currentDistance = System.Convert.ToInt32(PlayGlobal.level.distance);

        int coinPrefabValue = 0;

        // At most one formation per call, once the timer exceeds the interval; with the default 7
        // seconds at 60 frames per second that is about every 420 frames.
        if (coinSpawnTimer > Coins_Spawn_Every_X_Seconds)
        {
            coinSpawnTimer = 0;
            // The integer upper bound is exclusive, so every loaded prefab index from 0 to Length
            // - 1 can be picked.
            int rndValue = UnityEngine.Random.Range(0, coinPrefabs.Length);
            coinPrefabValue = rndValue;
            GameObject spawnPrefab = Instantiate(coinPrefabs[rndValue] as GameObject);
            if (spawnPrefab != null)
            {
                // Each formation gets a fresh CollectiblesFormation; its Start is called here so
                // it runs before SetCoinLifeTime(7) in this same frame.
                CollectiblesFormation formationManager = spawnPrefab.AddComponent<CollectiblesFormation>();
                formationManager.Start();
                formationManager.SetCoinLifeTime(7);
                activeCoinPrefabs.Add(spawnPrefab);
                // Parented under the character's parent and placed at its local origin, because
                // coinVector stays (0, 0, 0).
                spawnPrefab.transform.parent = PlayGlobal.characterManager.transform.parent.gameObject.transform;
                spawnPrefab.transform.localPosition = coinVector;
                lastProceduralCoinNumberCheckedAgainst = currentDistance;
            }
        }

    }

    public void ClearPreviousCoins()
    {
        // Finds every active Collectibles_Coins in the scene, not only those in tracked
        // formations, and sends each CollectionFailed.
        Collectibles_Coins[] coins = FindObjectsOfType(typeof(Collectibles_Coins)) as Collectibles_Coins[];

        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].CollectionFailed();
        }
    }




    #endregion


    #region SESSSION_STATS


    public void ReportSessionCoinStats()
    {
        // The float counts are cast to int, so any fraction is dropped.
        Analytics.Submit_Event_WithValue("ECONOMY", "Source_Soft", (int)Game_Run_Coin_CollectedCoins_Count, "Award Collectible Coins");
        Analytics.Submit_Event_WithValue("ECONOMY", "Source_Soft", (int)Game_Run_Coin_Count_ZoneReward_Count, "Award Zone Fill Coins");

        // Run total is collected coins plus zone rewards, e.g. 40 + 20 = 60, added to the session
        // total, which this class never zeroes.
        float totalCoins = Game_Run_Coin_CollectedCoins_Count + Game_Run_Coin_Count_ZoneReward_Count;
        Game_PlaySession_TotalCoinCount = Game_PlaySession_TotalCoinCount + totalCoins;

        Analytics.Submit_Event_WithValue("ECONOMY", "Source Run Total", (int)totalCoins, Analytics.playsThisSession.ToString());
        Analytics.Submit_Event_WithValue("ECONOMY", "Source Session Total", (int)Game_PlaySession_TotalCoinCount, GlobalReference.data.player.launchCount.ToString());

    }

    #endregion

    #region Coin_And_Zone_Resetters

    public void ResetRevealedThresholdsList()
    {

        // The reports read the run counters, so they must run before the counters are zeroed
        // further down.
        Analytics.SubmitRunAnalytics();
        ReportSessionCoinStats();
        ReportSessionZoneStats();
        ReportRunVideoStats();


        // Clears the bird and delivery object, fails every loose coin, then destroys tracked
        // formations and zones.
        PlayGlobal.rewardsDeliveriesManager.DestroyBird();
        PlayGlobal.rewardsDeliveriesManager.DestroyDeliveryObject();
        ClearPreviousCoins();
        for (int i = 0; i < activeCoinPrefabs.Count; i++)
        {
            if (activeCoinPrefabs[i] != null)
            {
                Destroy(activeCoinPrefabs[i]);
            }
        }

        for (int i = 0; i < activeZonePrefabs.Count; i++)
        {
            if (activeZonePrefabs[i] != null)
            {
                Destroy(activeZonePrefabs[i]);
            }
        }

        activeZonePrefabs.Clear();
        activeZonePrefabs.TrimExcess();


        highestCoinPrefabThresholdReached = 0;
        lastProceduralCoinNumberCheckedAgainst = 0;
        highestIndividualCoinThresholdReached = 0;

        highestZonePrefabThresholdReached = 0;
        lastProceduralZoneNumberCheckedAgainst = 0;

        Game_Run_Coin_CollectedCoins_Count = 0;
        Game_Run_Coin_Count_ZoneReward_Count = 0;


        Game_Run_Zone_Count = 0;
        Game_Run_Zones_Started_Count = 0;
        Game_Run_Zones_Filled_Count = 0;

        //video ads
        Analytics.videosViewedDuringRun = 0;
        Analytics.videoViewsCompletedDuringRun = 0;

        activeCoinPrefabs.Clear();
        activeCoinPrefabs.TrimExcess();

        // Reapplies the post-tutorial starting distances, which also undoes the 0 a bonus run set
        // for coins.
        if (GlobalReference.data.player.gameIntroTutorialComplete)
        {
            CompletedTutorialOnRamp();
        }










        // A player who had not finished the first tutorial phase has it reset for the next run.
        if (PlayGlobal.tutorialManager != null)
        {
            if (!PlayGlobal.tutorialManager.completedFirstPhase)
            {
                PlayGlobal.tutorialManager.ResetFirstTutorialPhase();

            }
        }

    }



    #endregion




    #region Zone_Spawning

    void InstantiateZones()
    {
        if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
        {
            if (PlayGlobal.level.distance > StartingPointForProceduralZones)
            {
                InstantiateProceduralZones();
            }
        }
    }

    void InstantiateSingleZone()
    {
    }


    void InstantiateProceduralZones()
    {
        int currentDistance = System.Convert.ToInt32(PlayGlobal.level.distance);

        int rndValue = 0;

        if (zoneSpawnTimer > Zones_Spawn_Every_X_Seconds)
        {
            zoneSpawnTimer = 0;


            int plankIndex = 1;




            // Zones are placed at the log manager's world position, written as a local position
            // under this manager.
            Transform plankPosition = PlayGlobal.logMananger.gameObject.transform;


            if (zoneSource != null)
            {
                ReportNewZoneCreation();
                lastProceduralZoneNumberCheckedAgainst = currentDistance;


                GameObject spawnPrefab = Instantiate(zoneSource);
                spawnPrefab.transform.parent = PlayGlobal.collectiblesManager.transform;
                activeZonePrefabs.Add(spawnPrefab);


                ZonePrefab prefabScript = spawnPrefab.GetComponent<ZonePrefab>();


                // Draws 0 to 70 degrees and negates it half the time through PosOrNegAngle, giving
                // a final range of -70 to 70.
                float randomAngle = UnityEngine.Random.Range(0.0f, 70.0f);
                int randomAngleSaturated = UnityEngine.Random.Range(0, 2);
                randomAngle = PosOrNegAngle(randomAngle, randomAngleSaturated);


                int randomZone = UnityEngine.Random.Range(0, 6);
                // Picks one of six profiles from the first zone manager, since zoneProfilesIndex
                // stays 0 in this class; the list needs at least six entries. Indices 0 to 2 are
                // set up as static and 3 to 5 as moving.
                newZone = zoneProfilesManager.zoneManagers[zoneProfilesIndex].zoneProfiles[randomZone];

                int zoneColor = GetZoneColor(newZone.zoneType);

                // Medium and hard profiles (color 3 or 4) redraw the angle from 35 to 70 degrees,
                // either sign, keeping them away from 0.
                if (zoneColor >= 3)
                {
                    randomAngle = UnityEngine.Random.Range(35.0f, 70.0f);
                    randomAngleSaturated = UnityEngine.Random.Range(0, 2);
                    randomAngle = PosOrNegAngle(randomAngle, randomAngleSaturated);
                }



                if (randomZone == 0 || randomZone == 1 || randomZone == 2)
                {
                    // This is a static prefab.
                    zoneVector = new Vector3(0, 0, randomAngle);
                    spawnPrefab.transform.localEulerAngles = zoneVector;
                }
                else
                {
                    // Moving zones pick one of the profile's ranges: its x becomes the starting
                    // angle, and x, y and the profile speed set the motion, so randomAngle is not
                    // used for them.
                    int randomAngleNum = UnityEngine.Random.Range(0, newZone.ranges.Length);
                    float minAngle = newZone.ranges[randomAngleNum].x;
                    zoneVector = new Vector3(0, 0, minAngle);
                    spawnPrefab.transform.localEulerAngles = zoneVector;
                    prefabScript.SetMovingZoneParameters(newZone.speed, newZone.ranges[randomAngleNum].y, newZone.ranges[randomAngleNum].x, true);
                }

                // The zone receives the profile's lifespan, fill time, coin reward and color code,
                // plus this manager.
                prefabScript.SetZoneParameters(newZone.lifeSpan, newZone.fillTime, this, GetZoneColor(newZone.zoneType), newZone.CoinRewardValue);




                spawnPrefab.transform.localPosition = new Vector3(plankPosition.position.x,
                            plankPosition.position.y,
                            plankPosition.position.z);
            }
        }
    }

    /// <summary>
    /// Zeroes the zone timer and forgets the tracked zones without destroying them, so Update may
    /// spawn another once the timer allows.
    /// </summary>
    public void ClearPreviousZones()
    {
        zoneSpawnTimer = 0;
        activeZonePrefabs.Clear();
    }

    /// <summary>
    /// Maps a profile type to a color code: easy 2, medium 3, hard 4, for static and moving alike;
    /// any other type falls back to 2.
    /// </summary>
    int GetZoneColor(ZoneProfileData.zoneTypes pZoneDifficulties)
    {
        int colorValue = 2;

        switch (pZoneDifficulties)
        {
            case ZoneProfileData.zoneTypes.EasyStatic:
                colorValue = 2;
                break;
            case ZoneProfileData.zoneTypes.MediumStatic:
                colorValue = 3;
                break;
            case ZoneProfileData.zoneTypes.HardStatic:
                colorValue = 4;
                break;

            case ZoneProfileData.zoneTypes.EasyMoving:
                colorValue = 2;
                break;
            case ZoneProfileData.zoneTypes.MediumMoving:
                colorValue = 3;
                break;
            case ZoneProfileData.zoneTypes.HardMoving:
                colorValue = 4;
                break;

            default:
                colorValue = 2;
                break;

        }

        return colorValue;
    }

    /// <summary>
    /// Adds difficulty and movement, multiplies by the type multiple and maps known products to
    /// rewards, e.g. 2 + 1 = 3, times 1 is 3, reward 2. Any other product, including the
    /// all-default 0, returns 2.
    /// </summary>
    int GetZoneValue(int ZoneDifficulty = 0, int zoneMovement = 0, int zoneTypeMultiple = 1)
    {
        int gameZoneDifficulty = ZoneDifficulty + zoneMovement;
        int zoneValue = gameZoneDifficulty * zoneTypeMultiple;

        int actualZoneValue = 0;
        switch (zoneValue)
        {
            case 3:
                //easy static
                actualZoneValue = 2;
                break;
            case 4:
                //easy moving
                actualZoneValue = 10;
                break;
            case 5:
                //easy super
                actualZoneValue = 20;
                break;
            case 8:
                //hard static
                actualZoneValue = 10;
                break;
            case 10:
                //hard moving
                actualZoneValue = 20;
                break;
            case 12:
                //hard super
                actualZoneValue = 30;
                break;
            default:
                actualZoneValue = 2;
                break;
        }

        return actualZoneValue;
    }

    void SetRandomZone()
    {
        // Picks EASY, MEDIUM or HARD with equal chance, since the integer range 0 to 3 yields 0, 1
        // or 2.
        int zoneTypeValue = UnityEngine.Random.Range(0, 3);
        int switcher = 2;
        switch (zoneTypeValue)
        {
            case 0:
                proceduralZone = ZoneManager.zoneDifficulties.EASY;
                break;
            case 1:
                proceduralZone = ZoneManager.zoneDifficulties.MEDIUM;
                break;
            case 2:
                proceduralZone = ZoneManager.zoneDifficulties.HARD;
                break;
        }
    }


    /// <summary>
    /// Returns the angle unchanged for 0 and forced negative for any other number, e.g. (40, 1) and
    /// (-40, 1) both give -40.
    /// </summary>
    public float PosOrNegAngle(float pAngle, int pRandomNum)
    {
        if (pRandomNum == 0)
        {
            pAngle = pAngle;
        }
        else
        {
            pAngle = (Mathf.Abs(pAngle) * -1);
        }
        return pAngle;
    }

    #endregion



    #region ZONE TELEMETRY
    public void ReportNewZoneCreation()
    {
        // Incremented once per spawned zone and read by ReportSessionZoneStats.
        Game_Run_Zone_Count++;
    }

    public void ReportSessionZoneStats()
    {
        // Each count is sent both as the event value and as its string label.
        Analytics.Submit_Event_WithValue("PLAY", "GameZoneDisplayed", Game_Run_Zone_Count, Game_Run_Zone_Count.ToString());
        Analytics.Submit_Event_WithValue("PLAY", "GameZoneStarted", Game_Run_Zones_Started_Count, Game_Run_Zones_Started_Count.ToString());
        Analytics.Submit_Event_WithValue("PLAY", "GameZoneComplete", Game_Run_Zones_Filled_Count, Game_Run_Zones_Filled_Count.ToString());
    }

    public void ReportRunVideoStats()
    {
        Analytics.Submit_Event_WithValue("ADVERTISING", "AdDisplayed_Video_RunTotal", Analytics.videosViewedDuringRun, Analytics.videosViewedDuringRun.ToString());
        Analytics.Submit_Event_WithValue("ADVERTISING", "AdCompleted_Video_RunTotal", Analytics.videoViewsCompletedDuringRun, Analytics.videoViewsCompletedDuringRun.ToString());

    }

    #endregion


    /// <summary>
    /// Latches tutorial completion and lowers the coin and zone starting distances to 10 and 25.
    /// </summary>
    public void CompletedTutorialOnRamp()
    {
        completedTutorial = true;
        StartingPointForProceduralCoins = 10;
        StartingPointForProceduralZones = 25;
    }

    public void RemoveAboveWaterCollectibles()
    {
        // Records premium currency as the underwater starting count, then clears collectibles as a
        // reset does but leaves the run counters untouched.
        Analytics.Starting_UnderWater_Coin_Count = GlobalReference.data.player.premiumCurrency;

        PlayGlobal.rewardsDeliveriesManager.ResetBirdTimer();
        PlayGlobal.rewardsDeliveriesManager.DestroyBird();
        PlayGlobal.rewardsDeliveriesManager.DestroyDeliveryObject();
        ClearPreviousCoins();

        for (int i = 0; i < activeCoinPrefabs.Count; i++)
        {
            if (activeCoinPrefabs[i] != null)
            {
                Destroy(activeCoinPrefabs[i]);
            }
        }

        for (int i = 0; i < activeZonePrefabs.Count; i++)
        {
            if (activeZonePrefabs[i] != null)
            {
                Destroy(activeZonePrefabs[i]);
            }
        }
        activeZonePrefabs.Clear();
        activeZonePrefabs.TrimExcess();

    }

    public void RemoveUnderWaterWaterCollectibles()
    {

    }
}
