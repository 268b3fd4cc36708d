/*
 * Drives obstacle spawning during a run. While play is active, each frame advances a spawn timer
 * on the current level, tier and difficulty entry, and draws a weighted random fish from a pool
 * once the timer passes its threshold. It rerolls tier and difficulty after a trigger counter
 * fills. A fish whose unlock distance is reached but has no PlayerPrefs key interrupts this with a
 * single tutorial fish, then an intro wave, before normal spawning resumes; a debug path instead
 * resolves inspector-typed names into indices and spawns from its own pool. It also tracks live
 * fish and bombs, runs the timed slime and minnow effects, and reacts to hits on the character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObstacleManager : MonoBehaviour 
{
    /// <summary>
    /// Joined with each fish type's resource name in PreloadAssets, so a resource named R is loaded
    /// from the Resources path Obstacles/R.
    /// </summary>
    private const string PATH = "Obstacles/"; // resources path

    public GameObject windManager; // the spawned wind managers
    /// <summary>
    /// Every spawned fish is parented to this object's transform and placed at its local origin, so
    /// this object decides where fish appear.
    /// </summary>
    public GameObject fishManager; // the spawned fishes container
    public GameObject bombContainer;
    /// <summary>
    /// CheckForBombTell shows this only while the scene is unpaused and at least one tracked bomb
    /// reports delay; it is hidden in every other case.
    /// </summary>
    public GameObject bombTell; // spawned in instance
    public bool debugUI;
    /// <summary>
    /// When true, Update runs UpdateObstacleDebug instead of the normal, tutorial-fish and
    /// intro-wave paths, and second fish are drawn from debugObstaclePool.
    /// </summary>
    public bool debugObstacle; // debug for which obstacle pool is used
    /// <summary>
    /// The three debug names are matched against level, tier and difficulty names by
    /// UpdateDebugIndex each frame in debug mode; a name that matches nothing leaves its index
    /// unchanged.
    /// </summary>
    public string debugLevelName; // used for debug
    public string debugTierName; // used for debug
    public string debugDifficultyName; // used for debug
    /// <summary>
    /// Holds the level, tier and difficulty tree. Every normal lookup indexes it with levelIndex,
    /// tierIndex and difficultyIndex, and the spawn timer lives on each difficulty entry, so
    /// partial timers persist across tier changes until ResetDifficulty zeroes them.
    /// </summary>
    public LevelDifficulties levels;
    /// <summary>
    /// Looked up by name in StartSpecificWave: the wave whose name equals the tutorial fish's
    /// resource string is played right after that fish's tutorial.
    /// </summary>
    public List<LevelDifficulty> introWaves; // obstacle waves for the tutorials

    /// <summary>
    /// Live fish spawned here; entries leave only through DestroyFish or DestroyAllFish. The
    /// tutorial fish waits for this list to be empty, and the single-driller rule scans it for a
    /// Driller.
    /// </summary>
    public List<Fish> fishes;
    public int jumpsRequiredToShakeOffSnapper = 1;
    public float snapperAttachedGravityModifier = 0.01f;

    /// <summary>
    /// Seconds the slimed log state lasts; the timer only advances in frames where play is active.
    /// </summary>
    public float logSlimedLife = 5.0f;
    public float logSlimedGravityModifier = 0.02f;

    /// <summary>
    /// Seconds a minnow push lasts. With the defaults, 0.1 s at 0.2 per second adds about 0.02 to
    /// the level's minnowForce before EndMinnowEffect resets it to zero.
    /// </summary>
    public float minnowThreshold = 0.1f;
    public float minnowForce = 0.2f;

    /// <summary>
    /// Weighted list: each obstacle appears spawnPercentage times, so a uniform random index gives
    /// weighted odds. It is rebuilt by SetObstaclePool, and by SetIntroWaveObstaclePool during an
    /// intro wave.
    /// </summary>
    public List<Obstacles> obstaclePool = new List<Obstacles>(); // current wave
    public List<Obstacles> debugObstaclePool = new List<Obstacles>(); // current debug wave
	[HideInInspector]
	public List<BomberBomb> bombs = new List<BomberBomb>();
    [HideInInspector]
    public bool logSlimed;
    private float logSlimedTimer;
    private bool minnowHit;
    private bool minnowRight;
    private float minnowTimer;

    private float windForceThreshold = 1.0f;
    private float windForceTimer;
    private float windMultiplier = -4.0f;
    private bool applyWind;
    private bool fromRight;

    // driller stuff
    private bool fishRight;

    /// <summary>
    /// spawnSpecific is set by CheckForNewFish and cleared by FishTutorialComplete. While it is
    /// set, normal spawning stops and Update waits for fishes to be empty before spawning
    /// specificObstacle once, guarded by spawned.
    /// </summary>
    [HideInInspector]
    public bool spawnSpecific; // spawn a specific fish instead next wave
    [HideInInspector]
    public Obstacles specificObstacle; // used for spawn specific, stores the obstacle data
    /// <summary>
    /// True while an intro wave runs in UpdateSpecificWave. It is cleared when the wave's trigger
    /// is reached, when no matching wave is found, or when play becomes inactive while unpaused.
    /// </summary>
    private bool startSpecificWave; // start intro wave
    [HideInInspector]
    public bool spawned;
    /// <summary>
    /// While true, Update treats play as inactive: no spawning or timing happens, and when unpaused
    /// any slime, minnow push or intro wave is ended.
    /// </summary>
    [HideInInspector]
    public bool transition; // no obstacles during the transition

    /// <summary>
    /// Prefab cache keyed by resource name, filled once in Awake. Every spawn indexes it directly,
    /// so a resource that was not preloaded throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, GameObject> assetSources = new Dictionary<string, GameObject>();
	
    // level management
	public int levelIndex;
    public int tierIndex;
    /// <summary>
    /// Together with changeTier, this stops SetTier from landing on the same tier three times in a
    /// row.
    /// </summary>
    private int previousTierIndex; // use to make sure tier does not repeat
    public int difficultyIndex;
    private int previousDifficultyIndex; // use to make sure difficulty does not repeat
    private int introWaveIndex;
    /// <summary>
    /// Accumulates Time.deltaTime, so it counts seconds of active play even though it is compared
    /// against distanceDifficultyTrigger. It is reset when a tier is rerolled, when an intro wave
    /// starts or ends, and on ResetDifficulty; the debug UI shows it rounded.
    /// </summary>
    private float difficultyTriggerCheck;
    /// <summary>
    /// Armed after a roll repeats the previous tier; if the next roll repeats again, it is forced
    /// to a different tier.
    /// </summary>
    private bool changeTier;
    private bool changeDifficulty;
    /// <summary>
    /// The debug indices start at zero, so SetStartingSetup builds the first debug pool from the
    /// first difficulty of the first tier of the first level.
    /// </summary>
    private int debugLevelIndex; // used for debug mode
    private int debugTierIndex; // used for debug mode
    private int debugPreviousTierIndex;
    private int debugDifficultyIndex;
    private int debugPreviousDifficultyIndex;

    private float physxHorizForce;
    private float physxVerticalForce;
    private float ragDuration;

    /// <summary>
    /// Registers globally and fills the prefab cache in Awake, so both are ready before any Start
    /// or Update that may spawn fish.
    /// </summary>
    private void Awake()
    {
        // Global reference assignment
        PlayGlobal.obstacleManager = this;

        // preload
		PreloadAssets ();
	}

    /// <summary>
    /// SetStartingSetup reads the current level from the level manager, so that manager must be
    /// ready before this Start. The ragdoll forces are copied once here and reused by every hit
    /// handler.
    /// </summary>
    void Start()
    {
        // setup
        SetStartingSetup();

        Events_Set();

        physxHorizForce = PlayGlobal.level.balancing.physxHorizontalForce;
        physxVerticalForce = PlayGlobal.level.balancing.physxVerticalForce;
        ragDuration = PlayGlobal.level.balancing.ragdollModeDuration;
    }

    /// <summary>
    /// Spawning, difficulty and slime timing run only after the tutorial's first phase, in the
    /// Playing state, past the start run-off time and outside a transition. Within that gate, at
    /// most one of four spawn paths runs per frame: debug, normal, waiting for the tutorial fish,
    /// or intro wave. The minnow push and debug label are handled outside the active-play gate.
    /// </summary>
    void Update()
    {
        if (PlayGlobal.tutorialManager.completedFirstPhase)
        {
            CheckForBombTell ();

            if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing && PlayGlobal.level.gameStartRunOffTimer > PlayGlobal.level.gameStartRunOffTime && !transition)
            {
                // level check
                if (levelIndex != GlobalReference.levelManager.GetCurrentLevelIndex())
                {
                    // update indexes
                    levelIndex = GlobalReference.levelManager.GetCurrentLevelIndex();
                    Debug.Log("Level index changed to " + levelIndex);

                    // A level change rerolls tier and difficulty at once, so indices and pool
                    // refer to the new level's tree.
                    SetTier();
                }

                #region Obstacle Controller
                if (!debugObstacle)
                {
                    // normal stuff
                    if (!spawnSpecific && !startSpecificWave)
                    {
                        // updateObstacle calls CheckForNewFish, which can set spawnSpecific and so
                        // switch later frames to the tutorial-fish branch.
                        updateObstacle();
                    }
                    else if (fishes.Count == 0 && !startSpecificWave)
                    {
                        // Waits until every live fish is gone, then spawns the tutorial fish once.
                        // spawned stays true until FishTutorialComplete, so the fish is not
                        // spawned again while waiting.
                        if (!spawned)
                        {
                            InstantiateSpecificFish(specificObstacle);

                            spawned = true;
                        }
                    }
                    else if (startSpecificWave)
                    {
                        // The intro wave only begins through FishTutorialComplete, which calls
                        // StartSpecificWave.
                        UpdateSpecificWave();
                    }
                }
                else
                {
                    // debug stuff
                    UpdateObstacleDebug();
                }
                #endregion
                #region Log Slimed Controller
                // The slime timer counts only active frames; if play becomes inactive while
                // unpaused, the branch below ends the effect early.
                if (logSlimed)
                {
                    logSlimedTimer += Time.deltaTime;

                    if (logSlimedTimer >= logSlimedLife)
                    {
                        EndLogSlimed();
                    }
                }
                #endregion
            }
            else
            {
                // Play is inactive here. When unpaused, timed effects are ended and any intro wave
                // is dropped so they don't carry into the next active stretch; while paused they
                // are kept as they are.
                if (!Global.scene.paused)
                {
                    if (logSlimed)
                    {
                        EndLogSlimed();
                    }
                    if (minnowHit)
                    {
                        EndMinnowEffect();
                    }
                    if (startSpecificWave)
                    {
                        startSpecificWave = false;
                    }
                }
            }
        }

        #region Minnow Controller
        // This runs outside the active-play gate. Each frame before minnowThreshold adds a push,
        // and the first frame that reaches it resets the push instead.
        if (minnowHit)
        {
            minnowTimer += Time.deltaTime;

            if(minnowTimer >= minnowThreshold)
            {
                EndMinnowEffect();
            }
            else
            {
                ApplyMinnowEffect();
            }
        }
        #endregion

        #region Debug Name Controller
        // Shows the level and difficulty names for whichever indices are driving spawns, plus the
        // trigger counter as a whole number; the label's parent is toggled so the whole panel
        // hides when off.
        if (debugUI)
        {
            PlayGlobal.ui.difficultyName.transform.parent.gameObject.SetActive(true);

            if (debugObstacle)
            {
                PlayGlobal.ui.difficultyName.text = levels.levels[debugLevelIndex].name + " | " + levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].name;
            }
            else
            {
                PlayGlobal.ui.difficultyName.text = levels.levels[levelIndex].name + " | " + levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].name;
            }
            

            PlayGlobal.ui.difficultyDistanceCounter.text = difficultyTriggerCheck.ToString("0");
        }
        else
        {
            PlayGlobal.ui.difficultyName.transform.parent.gameObject.SetActive(false);
        }
        #endregion
    }

	/// <summary>
	/// Loads each distinct non-empty resource once, and ContainsKey skips duplicates in fishTypes.
	/// A load that fails, or finds something that is not a GameObject, is stored as null and fails
	/// later when instantiated.
	/// </summary>
	private void PreloadAssets()
	{
		for (int i = 0; i < GlobalReference.data.fishTypes.Count; i++) 
		{
			if ((GlobalReference.data.fishTypes[i].resource != string.Empty) && (!assetSources.ContainsKey(GlobalReference.data.fishTypes[i].resource)))
			{
				assetSources.Add(GlobalReference.data.fishTypes[i].resource, Resources.Load(PATH + GlobalReference.data.fishTypes[i].resource) as GameObject);
			}
		}
	}

    #region Standard difficulty updating
    /// <summary>
    /// Advances the current difficulty's timer and the trigger counter by the frame time. When the
    /// timer reaches spawnThreshold, it is zeroed, FindThreshold draws a new threshold and one
    /// obstacle is spawned, so at most one spawn happens per frame. When the counter reaches
    /// distanceDifficultyTrigger, SetTier rerolls tier and difficulty and rebuilds the pool.
    /// </summary>
    private void updateObstacle()
    {
        // check for new fish to spawn
        CheckForNewFish();

        // A fish found by CheckForNewFish only changes the path from the next frame; this frame
        // still runs from the normal pool. The coin speed below is forced non-positive: a
        // configured 3 or -3 both become -3.
        levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].timer += Time.deltaTime;

        // distance check
        difficultyTriggerCheck += Time.deltaTime;

        // update the coin movement
        PlayGlobal.collectiblesManager.coinFlowSpeed = Mathf.Abs(levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].coinMovementSpeed) * -1;

        if(levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].timer >= levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].spawnThreshold)
        {
            // reset
            levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].timer = 0.0f;

            // generate new spawn threshold within the spawnCaps
            levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].FindThreshold();

            // instantiate an obstacle
            InstantiateObstacle();
        }

        // check for difficulty update
		if (difficultyTriggerCheck >= levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].distanceDifficultyTrigger)
        {
            // reset
            difficultyTriggerCheck = 0.0f;

            // SetTier rerolls the tier, then the difficulty, then rebuilds obstaclePool, in that
            // order.
            SetTier();
        }
    }

    /// <summary>
    /// Finds the first fish type, in fishTypes order, whose globalUnlockDistance the player's total
    /// distance has reached and for which PlayerPrefs has no key named after its resource. That
    /// fish becomes a weight-100 Fish obstacle in specificObstacle and spawnSpecific is set; the
    /// break queues only one fish per call. Nothing in this class writes that key, so the same fish
    /// is found on each call until the key exists.
    /// </summary>
    private void CheckForNewFish()
    {
        for (int i = 0; i < GlobalReference.data.fishTypes.Count; i++)
        {
            if (GlobalReference.data.player.totalDistanceRun >= GlobalReference.data.fishTypes[i].globalUnlockDistance && !PlayerPrefs.HasKey(GlobalReference.data.fishTypes[i].resource))
            {
                // set fish data
                Obstacles newFish = new Obstacles();
                newFish.type = Obstacles.Type.Fish;
                newFish.resource = GlobalReference.data.fishTypes[i].resource;
                newFish.spawnPercentage = 100;
                // Only the resource of this obstacle is used later: InstantiateSpecificFish spawns
                // it and StartSpecificWave matches it against intro wave names.
                specificObstacle = newFish;

                // spawn this fish
                spawnSpecific = true;

                break;
            }
        }
    }
    #endregion
    #region Debug difficulty updating
    /// <summary>
    /// Same timer and spawn logic as updateObstacle, but on the debug indices and
    /// debugObstaclePool. It never rerolls tier or difficulty, so the chosen debug wave repeats
    /// until the names change, and coin speed takes the configured value without forcing its sign.
    /// </summary>
    private void UpdateObstacleDebug()
    {
        UpdateDebugIndex();

        levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].timer += Time.deltaTime;

        // distance check
        difficultyTriggerCheck += Time.deltaTime;

        // update the coin movement
        PlayGlobal.collectiblesManager.coinFlowSpeed = levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].coinMovementSpeed;

        if (levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].timer >= levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].spawnThreshold)
        {
            // reset
            levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].timer = 0.0f;

            // generate new spawn threshold within the spawnCaps
            levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].FindThreshold();

            // instantiate an obstacle
            InstantiateDebugObstacle();
        }
    }

    /// <summary>
    /// Resolves the three debug names to indices: level first, then tier, then difficulty. After a
    /// level match, the tier and difficulty names are compared with the entries at the current
    /// indices in the new level, and searched only if they differ. Any successful match rebuilds
    /// debugObstaclePool. When nothing differs, the final empty branch does nothing; when a name
    /// matches no entry, its index and the pool stay as they were. Example: changing only the
    /// difficulty name reaches the last branch, and a match at k sets the index to k and rebuilds
    /// the pool.
    /// </summary>
    private void UpdateDebugIndex()
    {
        int i;
        int j;
        int k;

        // find the level name and set the debug index
        if (levels.levels[debugLevelIndex].name != debugLevelName)
        {
            for (i = 0; i < levels.levels.Count; i++)
            {
                if (levels.levels[i].name == debugLevelName)
                {
                    // set debug level index to debug level
                    debugLevelIndex = i;

                    // safe
                    if ((debugLevelIndex < 0) || (debugLevelIndex > levels.levels.Count - 1))
                    {
                        debugLevelIndex = Mathf.Clamp(debugLevelIndex, 0, levels.levels.Count - 1);
                    }

                    // find the new tier
                    if (levels.levels[debugLevelIndex].tiers[debugTierIndex].name != debugTierName)
                    {
                        for (j = 0; j < levels.levels[debugLevelIndex].tiers.Count; j++)
                        {
                            if (levels.levels[debugLevelIndex].tiers[j].name == debugTierName)
                            {
                                // set debug level index to debug level
                                debugTierIndex = j;

                                // safe
                                if ((debugTierIndex < 0) || (debugTierIndex > levels.levels[debugLevelIndex].tiers.Count - 1))
                                {
                                    debugTierIndex = Mathf.Clamp(debugTierIndex, 0, levels.levels[debugLevelIndex].tiers.Count - 1);
                                }

                                // find the new difficulty index
                                if (levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].name != debugDifficultyName)
                                {
                                    for (k = 0; k < levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties.Count; k++)
                                    {
                                        if (levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[k].name == debugDifficultyName)
                                        {
                                            // set debug level index to debug level
                                            debugDifficultyIndex = k;

                                            // safe
                                            if ((debugDifficultyIndex < 0) || (debugDifficultyIndex > levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties.Count - 1))
                                            {
                                                debugDifficultyIndex = Mathf.Clamp(debugDifficultyIndex, 0, levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties.Count - 1);
                                            }

                                            SetDebugObstaclePool();
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    SetDebugObstaclePool();
                                }

                                break;
                            }
                        }
                    }
                    else if (levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].name != debugDifficultyName)
                    {
                        for (j = 0; j < levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties.Count; j++)
                        {
                            if (levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[j].name == debugDifficultyName)
                            {
                                // set debug level index to debug level
                                debugDifficultyIndex = j;

                                // safe
                                if ((debugDifficultyIndex < 0) || (debugDifficultyIndex > levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties.Count - 1))
                                {
                                    debugDifficultyIndex = Mathf.Clamp(debugDifficultyIndex, 0, levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties.Count - 1);
                                }

                                SetDebugObstaclePool();
                                break;
                            }
                        }
                    }
                    else
                    {
                        SetDebugObstaclePool();
                    }

                    break;
                }
            }
        }
        else if (levels.levels[debugLevelIndex].tiers[debugTierIndex].name != debugTierName)
        {
            for (j = 0; j < levels.levels[debugLevelIndex].tiers.Count; j++)
            {
                if (levels.levels[debugLevelIndex].tiers[j].name == debugTierName)
                {
                    // set debug level index to debug level
                    debugTierIndex = j;

                    // safe
                    if ((debugTierIndex < 0) || (debugTierIndex > levels.levels[debugLevelIndex].tiers.Count - 1))
                    {
                        debugTierIndex = Mathf.Clamp(debugTierIndex, 0, levels.levels[debugLevelIndex].tiers.Count - 1);
                    }

                    // find the new difficulty index
                    if (levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].name != debugDifficultyName)
                    {
                        for (k = 0; k < levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties.Count; k++)
                        {
                            if (levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[k].name == debugDifficultyName)
                            {
                                // set debug level index to debug level
                                debugDifficultyIndex = k;

                                // safe
                                if ((debugDifficultyIndex < 0) || (debugDifficultyIndex > levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties.Count - 1))
                                {
                                    debugDifficultyIndex = Mathf.Clamp(debugDifficultyIndex, 0, levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties.Count - 1);
                                }

                                SetDebugObstaclePool();
                                break;
                            }
                        }
                    }
                    else
                    {
                        SetDebugObstaclePool();
                    }

                    break;
                }
            }
        }
        else if (levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].name != debugDifficultyName)
        {
            for (k = 0; k < levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties.Count; k++)
            {
                if (levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[k].name == debugDifficultyName)
                {
                    // set debug level index to debug level
                    debugDifficultyIndex = k;

                    // safe
                    if ((debugDifficultyIndex < 0) || (debugDifficultyIndex > levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties.Count - 1))
                    {
                        debugDifficultyIndex = Mathf.Clamp(debugDifficultyIndex, 0, levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties.Count - 1);
                    }

                    SetDebugObstaclePool();
                    break;
                }
            }
        }
        else
        { }
    }

    #region Intro Wave Controller
    /// <summary>
    /// Looks for an intro wave named exactly like the tutorial fish's resource. On a match it
    /// zeroes the trigger counter, stores the wave index, replaces obstaclePool with that wave's
    /// weighted entries and sets startSpecificWave, so Update runs UpdateSpecificWave. With no
    /// intro waves or no match it only warns, and normal spawning resumes next frame.
    /// </summary>
    private void StartSpecificWave()
    {
        // start wave
        int i = 0;
        bool found = false;

        if (introWaves.Count > 0)
        {
            // check if wave exists
            for (i = 0; i < introWaves.Count; i++)
            {
                if (specificObstacle.resource == introWaves[i].name)
                {
                    found = true;
                    break;
                }
            }

            if (found)
            {
                // reset distance tracker
                difficultyTriggerCheck = 0.0f;

                // set the index of the wave
                introWaveIndex = i;

                // set up the pool
                SetIntroWaveObstaclePool();

                // set boolean
                startSpecificWave = true;
            }
            else
            {
                Debug.LogWarning("Intro wave was not found, check names");

                startSpecificWave = false;
            }
        }
        else
        {
            Debug.LogWarning("Intro waves did not exist");

            startSpecificWave = false;
        }
    }

    /// <summary>
    /// Runs the intro wave with its own timer, threshold and coin speed, spawning through
    /// InstantiateObstacle from obstaclePool. When the counter reaches the wave's
    /// distanceDifficultyTrigger, the wave ends. obstaclePool keeps the intro entries until the
    /// next SetDifficulty rebuilds it, which on the normal path happens at the next difficulty
    /// trigger.
    /// </summary>
    private void UpdateSpecificWave()
    {
        // update timer
        introWaves[introWaveIndex].timer += Time.deltaTime;

        // distance check
        difficultyTriggerCheck += Time.deltaTime;

        // update the coin movement
        PlayGlobal.collectiblesManager.coinFlowSpeed = introWaves[introWaveIndex].coinMovementSpeed;

        if (introWaves[introWaveIndex].timer >= introWaves[introWaveIndex].spawnThreshold)
        {
            // reset
            introWaves[introWaveIndex].timer = 0.0f;

            // generate new spawn threshold within the spawnCaps
            introWaves[introWaveIndex].FindThreshold();

            // instantiate an obstacle
            InstantiateObstacle();
        }

        // check for difficulty update
        if (difficultyTriggerCheck >= introWaves[introWaveIndex].distanceDifficultyTrigger)
        {
            // reset
            difficultyTriggerCheck = 0.0f;

            startSpecificWave = false;
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Rolls a random tier, updates sound and visuals by tier name (only Easy, Medium and Hard are
    /// mapped), then picks a difficulty. A tier may repeat once. Trace with previous tier A: a roll
    /// of A arms changeTier; a second roll of A is forced to another tier B, the flag is cleared,
    /// and previous becomes B.
    /// </summary>
    public void SetTier()
    {
        // update tier index
        tierIndex = GenerateTierIndex();

        // tier logic
        if (levels.levels[levelIndex].tiers[tierIndex].name == "Easy")
        {
            PlayGlobal.level.UpdateSoundAndVisuals(0, false);
        }
        else if (levels.levels[levelIndex].tiers[tierIndex].name == "Medium")
        {
            PlayGlobal.level.UpdateSoundAndVisuals(1, false);
        }
        else if (levels.levels[levelIndex].tiers[tierIndex].name == "Hard")
        {
            PlayGlobal.level.UpdateSoundAndVisuals(2, false);
        }

        // ForceTierChange calls SetDifficulty itself, so each branch here picks a difficulty
        // exactly once.
        if (changeTier)
        {
            if(tierIndex == previousTierIndex)
            {
                ForceTierChange();

                changeTier = false;
            }
            else
            {
                changeTier = false;

                SetDifficulty();
            }
        }
        else
        {
            // set difficulty
            SetDifficulty();
        }

        // Checked after any forcing, so a forced tier does not arm the flag. With a single tier,
        // the forced pick is 0 again and the flag is armed once more.
        if (tierIndex == previousTierIndex)
        {
            changeTier = true;
        }

        previousTierIndex = tierIndex;
    }

    /// <summary>
    /// Picks a difficulty whose obstacles include an unlocked fish, with the same rule as SetTier:
    /// a second repeat in a row is replaced by ForceDifficultyChange. It then draws a fresh
    /// threshold for the chosen entry and rebuilds obstaclePool. Only indices are compared, so the
    /// same index in a different tier still counts as a repeat.
    /// </summary>
    public void SetDifficulty()
    {
        difficultyIndex = GenerateDifficultyIndex();

        if (changeDifficulty)
        {
            if (difficultyIndex == previousDifficultyIndex)
            {
                // try to force a change
                difficultyIndex = ForceDifficultyChange();

                changeDifficulty = false;
            }
            else
            {
                changeDifficulty = false;
            }
        }
        
        // If forcing could not avoid the repeat because there was only one candidate, the flag is
        // armed again.
        if (difficultyIndex == previousDifficultyIndex)
        {
            changeDifficulty = true;
        }

        // generate spawn time
		levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].FindThreshold();

        // set new difficulty to prev
        previousDifficultyIndex = difficultyIndex;

        // set the obstacle pool
        SetObstaclePool();
    }

    /// <summary>
    /// Zeroes every spawn timer in the current level, returns to tier 0 with a freshly picked
    /// difficulty, and restarts the trigger counter. It calls SetDifficulty directly, so sound,
    /// visuals and the tier repeat state are left as they were.
    /// </summary>
    public void ResetDifficulty()
    {
        // set all the threshold timers to 0
		for (int i = 0; i < levels.levels[levelIndex].tiers.Count; i++)
        {
			for (int j = 0; j < levels.levels[levelIndex].tiers[i].difficulties.Count; j++)
            {
				levels.levels[levelIndex].tiers[i].difficulties[j].timer = 0.0f;
            }
        }

        // set the starting values
        tierIndex = 0;
        SetDifficulty();

        // reset distance trigger
        difficultyTriggerCheck = 0.0f;
    }

    #region Difficulty Generator
    /// <summary>
    /// Uniform over all tiers of the current level. The int form of Random.Range excludes the upper
    /// bound, so with 3 tiers it returns 0, 1 or 2. Tiers are not filtered for unlocked fish here.
    /// </summary>
    private int GenerateTierIndex()
    {
        return Random.Range(0, levels.levels[levelIndex].tiers.Count);
    }

    /// <summary>
    /// Chooses uniformly among every tier except the current one, then picks a difficulty. With 3
    /// tiers and current tier 1, the candidates are 0 and 2. With a single tier there is no
    /// candidate, so it warns and uses tier 0.
    /// </summary>
    private void ForceTierChange()
    {
        int savedTierIndex = 0;
		List<int> freeTierIndex = new List<int>();

        // remove the current tier index from our list
        for (int i = 0; i < levels.levels[levelIndex].tiers.Count; i++)
        {
            if (i != tierIndex)
            {
                freeTierIndex.Add(i);
            }
        }

        // find an available value
        if (freeTierIndex.Count > 0)
        {
            savedTierIndex = freeTierIndex[Random.Range(0, freeTierIndex.Count)];
        }
        else
        {
            // should never get here
            Debug.LogWarning(" <<<<<<< NO FREE TIER INDEX!!");
        }

        // assign to current tier index
        tierIndex = savedTierIndex;

        // set difficulty
        SetDifficulty();
    }

    /// <summary>
    /// Collects the difficulties in the current tier that have at least one unlocked obstacle and
    /// picks one uniformly, ignoring weights. If none qualify it warns and returns 0, so difficulty
    /// 0 is used anyway and SetObstaclePool then warns about an empty pool.
    /// </summary>
    private int GenerateDifficultyIndex()
    {
        int i;
        int difficultyIndex = 0;
		List<int> freeDifficultyIndex = new List<int>();

        // collect the difficulties with unlocked obstacles
		for (i = 0; i < levels.levels[levelIndex].tiers[tierIndex].difficulties.Count; i++)
        {
            // check for unlocks
            if (FindAvailableObstacles(i))
            {
                freeDifficultyIndex.Add(i);
            }
        }

        // find an available value
        if (freeDifficultyIndex.Count > 0)
        {
            difficultyIndex = freeDifficultyIndex[Random.Range(0, freeDifficultyIndex.Count)];
        }
        else
        {
            Debug.LogWarning("<<<<<<<< NO FREE DIFFICULTY INDEX!!");
        }

        return difficultyIndex;
    }

    /// <summary>
    /// Rebuilds the same unlocked list and returns an index other than the current difficultyIndex
    /// field when it can. One candidate is returned even if it equals the current index, and no
    /// candidates give 0. Example: candidates 0, 2, 3 with current 2 leave 0 and 3 to choose from.
    /// List.Remove works by value, so a current index that is not a candidate removes nothing.
    /// </summary>
    private int ForceDifficultyChange()
    {
        int i;
        int savedDifficultyIndex = 0;
		List<int> freeDifficultyIndex = new List<int>();

        // collect the difficulties with unlocked obstacles
		for (i = 0; i < levels.levels[levelIndex].tiers[tierIndex].difficulties.Count; i++)
        {
            if (FindAvailableObstacles(i))
            {
                freeDifficultyIndex.Add(i);
            }
        }

        // find an available value. (don't take the current value used!)
        if (freeDifficultyIndex.Count == 1)
        {
            savedDifficultyIndex = freeDifficultyIndex[0];
        }
        else if (freeDifficultyIndex.Count > 1)
        {
            freeDifficultyIndex.Remove(difficultyIndex);
            savedDifficultyIndex = freeDifficultyIndex[Random.Range(0, freeDifficultyIndex.Count)];
        }

        return savedDifficultyIndex;

    }
    #endregion

    /// <summary>
    /// Public hook that ends the tutorial-fish stage. Clearing spawnSpecific and spawned lets
    /// Update leave the waiting branch, and StartSpecificWave then chooses between the fish's intro
    /// wave and normal spawning.
    /// </summary>
    public void FishTutorialComplete()
    {
        spawnSpecific = false;
        spawned = false;

        StartSpecificWave();
    }

    #region Obstacle Pool Stuff
    /// <summary>
    /// True when any obstacle in the given difficulty of the current tier names a fish type whose
    /// unlock distance the player has run; both loops stop at the first match. An empty obstacle
    /// list, or resources missing from fishTypes, give false.
    /// </summary>
    private bool FindAvailableObstacles(int pDifficultyIndex)
    {
        int j;
		int i;
        bool found = false;

        // find the obstacle in the difficulty
		for (i = 0; i < levels.levels[levelIndex].tiers[tierIndex].difficulties[pDifficultyIndex].obstacles.Count; i++)
        {
            // find the obstacle in the available fish
            for (j = 0; j < GlobalReference.data.fishTypes.Count; j++)
            {
				if (levels.levels[levelIndex].tiers[tierIndex].difficulties[pDifficultyIndex].obstacles[i].resource == GlobalReference.data.fishTypes[j].resource && GlobalReference.data.player.totalDistanceRun >= GlobalReference.data.fishTypes[j].globalUnlockDistance)
                {
                    found = true;
                    break;
                }
            }

            if (found)
            {
                break;
            }
        }

        return found;
    }
    #region Work stuff
    /// <summary>
    /// Example: Minnow with weight 30 and Bomber with weight 70, both unlocked, give 100 entries,
    /// so a draw picks Bomber 70% of the time. Locked fish are left out and the remaining weights
    /// set the odds: if Bomber is locked, Minnow is certain. A weight of zero or less adds nothing.
    /// A resource listed more than once in fishTypes is added once per matching unlocked entry.
    /// </summary>
    private void SetObstaclePool() // set the percentages by spawning a multiple of the same resource adjusting to spawn percentage
    {
        ClearObstaclePool();

		for (int i = 0; i < levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].obstacles.Count; i++)
        {
            for (int j = 0; j < GlobalReference.data.fishTypes.Count; j++)
            {
				if (levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].obstacles[i].resource == GlobalReference.data.fishTypes[j].resource && GlobalReference.data.player.totalDistanceRun >= GlobalReference.data.fishTypes[j].globalUnlockDistance)
                {
					for (int k = 0; k < levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].obstacles[i].spawnPercentage; k++)
                    {
						obstaclePool.Add(levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].obstacles[i]);
                    }
                }
            }
        }

        if (obstaclePool.Count == 0)
        {
            Debug.LogWarning("nothing in obstacle pool, something went wrong!");
        }
    }

    private void ClearObstaclePool()
    {
        obstaclePool.Clear();
    }

    /// <summary>
    /// Builds the debug pool with the same weighting but without the unlock or fishTypes check, so
    /// locked fish can also spawn in debug mode.
    /// </summary>
    private void SetDebugObstaclePool() // set the percentages by spawning a multiple of the same resource adjusting to spawn percentage
    {
        ClearDebugObstaclePool();

		for (int i = 0; i < levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].obstacles.Count; i++)
        {
			for (int k = 0; k < levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].obstacles[i].spawnPercentage; k++)
            {
				debugObstaclePool.Add(levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].obstacles[i]);
            }
        }
    }

    private void ClearDebugObstaclePool()
    {
        debugObstaclePool.Clear();
    }
    #endregion

    /// <summary>
    /// Overwrites the normal obstaclePool, not a separate list, using the intro wave's weights with
    /// no unlock check.
    /// </summary>
    private void SetIntroWaveObstaclePool()
    {
        ClearObstaclePool();

        for (int i = 0; i < introWaves[introWaveIndex].obstacles.Count; i++)
        {
            for (int k = 0; k < introWaves[introWaveIndex].obstacles[i].spawnPercentage; k++)
            {
                obstaclePool.Add(introWaves[introWaveIndex].obstacles[i]);
            }
        }
    }
    #endregion

	#region Obstacle Instantiation
    /// <summary>
    /// Starts on tier 0 of the current level and draws a threshold for each of its difficulties,
    /// then SetDifficulty chooses one and builds the pool. previousTierIndex and
    /// previousDifficultyIndex start at 0, so a first pick of 0 already counts as one repeat.
    /// </summary>
    private void SetStartingSetup()
    {
        int i;
        tierIndex = 0;

        // set up threshold timer
		levelIndex = GlobalReference.levelManager.GetCurrentLevelIndex();
		for (i = 0; i < levels.levels[levelIndex].tiers[tierIndex].difficulties.Count; i++)
        {
			levels.levels[levelIndex].tiers[tierIndex].difficulties[i].FindThreshold();
        }

        SetDifficulty();

        SetDebugObstaclePool();
    }

    /// <summary>
    /// Draws one entry from obstaclePool with weighted odds. Only Fish entries spawn; Obstacle or
    /// Wind entries only log which wave holds them. At most one Driller is kept alive: if
    /// FishDriller is drawn while a Driller is in fishes, a non-driller entry is drawn by the
    /// remaining weights, or nothing spawns if the pool holds only drillers. Intro waves also spawn
    /// through here, and the warning names the debug wave when debugObstacle is set.
    /// </summary>
    private void InstantiateObstacle()
    {
        int i, j, randomNumber;
        List<Obstacles> remainingFish = new List<Obstacles>();

        bool foundDriller = false;

        if (obstaclePool.Count > 0)
        {
            // choose a random obstacle from the pool
            randomNumber = Random.Range(0, obstaclePool.Count);

            if (obstaclePool[randomNumber].type == Obstacles.Type.Fish)
            {
                if (obstaclePool[randomNumber].resource == "FishDriller")
                {
                    for (i = 0; i < fishes.Count; i++)
                    {
                        if (fishes[i].type == Fish.Type.Driller )
                        {
                            foundDriller = true;

                            for (j = 0; j < obstaclePool.Count; j++)
                            {
                                if (obstaclePool[j].resource != "FishDriller")
                                {
                                    remainingFish.Add(obstaclePool[j]);
                                }
                            }

                            break;
                        }

                    }

                    if (foundDriller)
                    {
                        if (remainingFish.Count > 0)
                        {
                            randomNumber = Random.Range(0, remainingFish.Count);

                            InstantiateFish(remainingFish[randomNumber]);
                        }
                        else
                        {
                            Debug.LogWarning("Wave did not have available fish other than driller");
                        }
                    }
                    else
                    {
                        InstantiateFish(obstaclePool[randomNumber]);
                    }
                }
                else
                {
                    InstantiateFish(obstaclePool[randomNumber]);
                }
            }
            else if(obstaclePool[randomNumber].type == Obstacles.Type.Obstacle || obstaclePool[randomNumber].type == Obstacles.Type.Wind)
            {
                if(debugObstacle)
                {
                    Debug.LogWarning("WRONG OBSTACLE TYPE FOR " + obstaclePool[randomNumber].resource + " IN WAVE " + levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].name);
                }
                else
                {
                    Debug.LogWarning("WRONG OBSTACLE TYPE FOR " + obstaclePool[randomNumber].resource + " IN WAVE " + levels.levels[levelIndex].tiers[tierIndex].difficulties[difficultyIndex].name);
                }
            }
        }
        else
        {
            Debug.LogWarning("Something went wrong. Nothing in obstacle pool!");
        }
    }

    /// <summary>
    /// Counterpart of InstantiateObstacle for debugObstaclePool, with the same single-Driller rule
    /// and the same warning for non-fish entries.
    /// </summary>
    private void InstantiateDebugObstacle()
    {
        // used for debug mode to spawn obstacles
        int i, j, randomNumber;
        List<Obstacles> remainingFish = new List<Obstacles>();

        bool foundDriller = false;

        if (debugObstaclePool.Count > 0)
        {
            // choose a random obstacle from the pool
            randomNumber = Random.Range(0, debugObstaclePool.Count);

            if (debugObstaclePool[randomNumber].type == Obstacles.Type.Fish)
            {
                if (debugObstaclePool[randomNumber].resource == "FishDriller")
                {
                    for (i = 0; i < fishes.Count; i++)
                    {
                        if (fishes[i].type == Fish.Type.Driller )
                        {
                            foundDriller = true;

                            for (j = 0; j < debugObstaclePool.Count; j++)
                            {
                                if (debugObstaclePool[j].resource != "FishDriller")
                                {
                                    remainingFish.Add(debugObstaclePool[j]);
                                }
                            }

                            break;
                        }

                    }

                    if (foundDriller)
                    {
                        if (remainingFish.Count > 0)
                        {
                            randomNumber = Random.Range(0, remainingFish.Count);

                            InstantiateFish(remainingFish[randomNumber]);
                        }
                        else
                        {
                            Debug.LogWarning("DEBUG WAVE: Wave did not have available fish other than driller");
                        }
                    }
                    else
                    {
                        InstantiateFish(debugObstaclePool[randomNumber]);
                    }
                }
                else
                {
                    InstantiateFish(debugObstaclePool[randomNumber]);
                }
            }
            else if (debugObstaclePool[randomNumber].type == Obstacles.Type.Obstacle || debugObstaclePool[randomNumber].type == Obstacles.Type.Wind)
            {
                Debug.LogWarning("WRONG OBSTACLE TYPE FOR " + debugObstaclePool[randomNumber].resource + " IN WAVE " + levels.levels[debugLevelIndex].tiers[debugTierIndex].difficulties[debugDifficultyIndex].name);
            }
        }
        else
        {
            Debug.LogWarning("Something went wrong. Nothing in obstacle pool!");
        }

    }

    /// <summary>
    /// Spawns a fish at the fish manager's origin, registers it, and faces it using a roll from 0
    /// to 100 inclusive. A roll of 51 to 100 (50 of 101 values) keeps normal scale and faces right;
    /// 0 to 50 mirrors it on x. The same roll decides a second fish: 0 to 5 or 95 to 100, 12 of 101
    /// values, about 12%. fishRight stores this fish's direction for the second-fish methods.
    /// </summary>
    private void InstantiateFish(Obstacles pFishType)
    {
        Fish fish = Instantiate(assetSources[pFishType.resource]).GetComponent<Fish>();
        fish.transform.parent = fishManager.transform;
        fish.transform.localPosition = Vector3.zero;
        fishes.Add(fish);

        // direction
        int ran = Random.Range(0, 101);
        if (ran > 50)
        {
            fish.transform.localScale = Vector3.one;
            fishRight = true;
        }
        else
        {
            fish.transform.localScale = new Vector3(-1, 1, 1);
            fishRight = false;
        }
        fish.Set(fishRight);

        // second fish
        if(ran > 94 || ran < 6)
        {
            // Bomber, Driller and Slimer get a second fish with a different resource; other types
            // may get any pool entry, including their own type. debugObstacle decides which pool
            // the second fish comes from.
            if (fish.type == Fish.Type.Bomber || fish.type == Fish.Type.Driller || fish.type == Fish.Type.Slimer) // spawn a second fish opposite direction
            {
                if (!debugObstacle)
                {
                    InstantiateSecondFish(fishRight, pFishType); // spawn a second fish, opposite direction
                }
                else
                {
                    InstantiateDebugSecondFish(fishRight, pFishType); // spawn a second fish, opposite direction
                }
            }
            else // fish that are non blocking
            {
                if (!debugObstacle)
                {
                    InstantiateSecondFish(fishRight); // spawn a second fish
                }
                else
                {
                    InstantiateDebugSecondFish(fishRight); // spawn a second fish
                }
            }
        }
    }

    /// <summary>
    /// Draws any entry from obstaclePool under the single-Driller rule and spawns it facing away
    /// from the first fish. pDirection is the fishRight value passed in, so the mirrored scale and
    /// Set(!fishRight) agree. The first fish is already in fishes, so a Driller first fish blocks a
    /// Driller second. The pool must be non-empty; the caller has just drawn from it.
    /// </summary>
    private void InstantiateSecondFish(bool pDirection)
    {
        Fish secondFish;
        Obstacles fish = null;
        int i;
        int j;
        int randomNumber;

        List<Obstacles> remainingFish = new List<Obstacles>();

        bool foundDriller = false;

        randomNumber = Random.Range(0, obstaclePool.Count);

        if (obstaclePool[randomNumber].resource == "FishDriller")
        {
            // check if a driller is already spawned
            for (i = 0; i < fishes.Count; i++)
            {
                if (fishes[i].type == Fish.Type.Driller)
                {
                    foundDriller = true;

                    for (j = 0; j < obstaclePool.Count; j++)
                    {
                        if (obstaclePool[j].resource != "FishDriller")
                        {
                            remainingFish.Add(obstaclePool[j]);
                        }
                    }

                    break;
                }
            }

            if (foundDriller)  // found driller use another instead
            {
                if (remainingFish.Count > 0)
                {
                    randomNumber = Random.Range(0, remainingFish.Count);

                    fish = remainingFish[randomNumber];
                }
                else
                {
                    Debug.LogWarning("Cannot spawn a second fish because of driller and no other fish were available");
                }
            }
            else
            {
                fish = obstaclePool[randomNumber];
            }
        }
        else
        {
            fish = obstaclePool[randomNumber];
        }

        if (fish != null)
        {
            secondFish = Instantiate(assetSources[fish.resource]).GetComponent<Fish>();
            secondFish.transform.parent = fishManager.transform;
            secondFish.transform.localPosition = Vector3.zero;
            fishes.Add(secondFish);

            // direction
            if (pDirection)
            {
                // fish left
                secondFish.transform.localScale = new Vector3(-1, 1, 1);
                secondFish.Set(!fishRight); // checks if first fish was right
            }
            else
            {
                // fish right
                secondFish.transform.localScale = Vector3.one;
                secondFish.Set(!fishRight); // checks if first fish was left
            }
        }
        else
        {
            Debug.LogWarning("Second fish was null");
        }
    }

    /// <summary>
    /// Like the other overload, but first drops every entry that shares the first fish's resource.
    /// Example: a pool of 40 Bomber and 60 Minnow entries with a Bomber first leaves the 60 Minnows
    /// to draw from. If the pool holds only that resource, it warns and spawns no second fish.
    /// </summary>
    private void InstantiateSecondFish(bool pDirection, Obstacles pObstacle)
    {
        Fish secondFish;
        Obstacles fish = null;
        int i;
        int j;
        int randomNumber;

        List<Obstacles> instancedFish = new List<Obstacles>();
        List<Obstacles> remainingFish = new List<Obstacles>();


        bool foundDriller = false;

        for (i = 0; i < obstaclePool.Count; i++)
        {
            if (pObstacle.resource != obstaclePool[i].resource)
            {
                instancedFish.Add(obstaclePool[i]);
            }
        }

        if (instancedFish.Count > 0)
        {
            randomNumber = Random.Range(0, instancedFish.Count);

            if (instancedFish[randomNumber].resource == "FishDriller")
            {
                // check if a driller is already spawned
                for (i = 0; i < fishes.Count; i++)
                {
                    if (fishes[i].type == Fish.Type.Driller)
                    {
                        foundDriller = true;

                        for (j = 0; j < instancedFish.Count; j++)
                        {
                            if (instancedFish[j].resource != "FishDriller")
                            {
                                remainingFish.Add(instancedFish[j]);
                            }
                        }

                        break;
                    }
                }

                if (foundDriller)  // found driller use another instead
                {
                    if (remainingFish.Count > 0)
                    {
                        randomNumber = Random.Range(0, remainingFish.Count);

                        fish = remainingFish[randomNumber];
                    }
                    else
                    {
                        Debug.LogWarning("Cannot spawn a second 'specific' fish because of driller and no other fish were available");
                    }
                }
                else
                {
                    fish = instancedFish[randomNumber];
                }
            }
            else
            {
                fish = instancedFish[randomNumber];
            }

            if (fish != null)
            {
                secondFish = Instantiate(assetSources[fish.resource]).GetComponent<Fish>();
                secondFish.transform.parent = fishManager.transform;
                secondFish.transform.localPosition = Vector3.zero;
                fishes.Add(secondFish);

                // direction
                if (pDirection)
                {
                    // fish left
                    secondFish.transform.localScale = new Vector3(-1, 1, 1);
                    secondFish.Set(!fishRight); // checks if first fish was right
                }
                else
                {
                    // fish right
                    secondFish.transform.localScale = Vector3.one;
                    secondFish.Set(!fishRight); // checks if first fish was left
                }
            }
            else
            {
                Debug.LogWarning("Second fish was null");
            }
        }
        else
        {
            Debug.LogWarning("unable to spawn a second fish");
        }

        // clear list
        instancedFish.Clear();
    }

    /// <summary>
    /// Debug counterpart of the plain second-fish overload, drawing from debugObstaclePool with the
    /// same Driller rule and opposite facing.
    /// </summary>
    private void InstantiateDebugSecondFish(bool pDirection)
    {
        Fish secondFish;
        Obstacles fish = null;
        int i;
        int j;
        int randomNumber;

        List<Obstacles> remainingFish = new List<Obstacles>();

        bool foundDriller = false;

        randomNumber = Random.Range(0, debugObstaclePool.Count);

        if (debugObstaclePool[randomNumber].resource == "FishDriller")
        {
            // check if a driller is already spawned
            for (i = 0; i < fishes.Count; i++)
            {
                if (fishes[i].type == Fish.Type.Driller)
                {
                    foundDriller = true;

                    for (j = 0; j < debugObstaclePool.Count; j++)
                    {
                        if (debugObstaclePool[j].resource != "FishDriller")
                        {
                            remainingFish.Add(debugObstaclePool[j]);
                        }
                    }

                    break;
                }
            }

            if (foundDriller)  // found driller use another instead
            {
                if (remainingFish.Count > 0)
                {
                    randomNumber = Random.Range(0, remainingFish.Count);

                    fish = remainingFish[randomNumber];
                }
                else
                {
                    Debug.LogWarning("DEBUG WAVE: Cannot spawn a second fish because of driller and no other fish were available");
                }
            }
            else
            {
                fish = debugObstaclePool[randomNumber];
            }
        }
        else
        {
            fish = debugObstaclePool[randomNumber];
        }

        if (fish != null)
        {
            secondFish = Instantiate(assetSources[fish.resource]).GetComponent<Fish>();
            secondFish.transform.parent = fishManager.transform;
            secondFish.transform.localPosition = Vector3.zero;
            fishes.Add(secondFish);

            // direction
            if (pDirection)
            {
                // fish left
                secondFish.transform.localScale = new Vector3(-1, 1, 1);
                secondFish.Set(!fishRight); // checks if first fish was right
            }
            else
            {
                // fish right
                secondFish.transform.localScale = Vector3.one;
                secondFish.Set(!fishRight); // checks if first fish was left
            }
        }
        else
        {
            Debug.LogWarning("Second fish was null");
        }
    }
    /// <summary>
    /// Debug counterpart of the excluding overload: it drops the first fish's resource from
    /// debugObstaclePool before drawing.
    /// </summary>
    private void InstantiateDebugSecondFish(bool pDirection, Obstacles pObstacle)
    {
        Fish secondFish;
        Obstacles fish = null;
        int i;
        int j;
        int randomNumber;

        List<Obstacles> instancedFish = new List<Obstacles>();
        List<Obstacles> remainingFish = new List<Obstacles>();

        bool foundDriller = false;

        for (i = 0; i < debugObstaclePool.Count; i++)
        {
            if (pObstacle.resource != debugObstaclePool[i].resource)
            {
                instancedFish.Add(debugObstaclePool[i]);
            }
        }

        if (instancedFish.Count > 0)
        {
            randomNumber = Random.Range(0, instancedFish.Count);

            if (instancedFish[randomNumber].resource == "FishDriller")
            {
                // check if a driller is already spawned
                for (i = 0; i < fishes.Count; i++)
                {
                    if (fishes[i].type == Fish.Type.Driller)
                    {
                        foundDriller = true;

                        for (j = 0; j < instancedFish.Count; j++)
                        {
                            if (instancedFish[j].resource != "FishDriller")
                            {
                                remainingFish.Add(instancedFish[j]);
                            }
                        }

                        break;
                    }
                }

                if (foundDriller)  // found driller use another instead
                {
                    if (remainingFish.Count > 0)
                    {
                        randomNumber = Random.Range(0, remainingFish.Count);

                        fish = remainingFish[randomNumber];
                    }
                    else
                    {
                        Debug.LogWarning("DEBUG WAVE: Cannot spawn a second 'specific' fish because of driller and no other fish were available");
                    }
                }
                else
                {
                    fish = instancedFish[randomNumber];
                }
            }
            else
            {
                fish = instancedFish[randomNumber];
            }

            if (fish != null)
            {
                secondFish = Instantiate(assetSources[fish.resource]).GetComponent<Fish>();
                secondFish.transform.parent = fishManager.transform;
                secondFish.transform.localPosition = Vector3.zero;
                fishes.Add(secondFish);

                // direction
                if (pDirection)
                {
                    // fish left
                    secondFish.transform.localScale = new Vector3(-1, 1, 1);
                    secondFish.Set(!fishRight); // checks if first fish was right
                }
                else
                {
                    // fish right
                    secondFish.transform.localScale = Vector3.one;
                    secondFish.Set(!fishRight); // checks if first fish was left
                }
            }
            else
            {
                Debug.LogWarning("DEBUG WAVE: Second fish was null");
            }
        }
        else
        {
            Debug.LogWarning("DEBUG WAVE: unable to spawn a second fish");
        }

        // clear list
        instancedFish.Clear();
    }

    /// <summary>
    /// Spawns the tutorial fish. GetComponentInChildren also finds a Fish below the prefab root,
    /// and SetTutorial runs before the facing is set. Facing uses the same 0 to 100 roll as
    /// InstantiateFish, but no second fish is spawned. The message for its resource appears 0.7
    /// seconds later through a coroutine on this object.
    /// </summary>
    public void InstantiateSpecificFish(Obstacles pObstacle)
    {
        Fish fish = Instantiate(assetSources[pObstacle.resource]).GetComponentInChildren<Fish>();
        StartCoroutine(ShowMessage(pObstacle.resource));
        fish.transform.parent = fishManager.transform;
        fish.transform.localPosition = Vector3.zero;
        fish.SetTutorial();
        fishes.Add(fish);

        // direction
        int ran = Random.Range(0, 101);
        if (ran > 50)
        {
            fish.transform.localScale = Vector3.one;
            fishRight = true;
        }
        else
        {
            fish.transform.localScale = new Vector3(-1, 1, 1);
            fishRight = false;
        }
        fish.Set(fishRight);
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the message is held back while Time.timeScale is zero.
    /// </summary>
    private IEnumerator ShowMessage(string pResource)
    {
        yield return new WaitForSeconds(0.7f);
        PlayGlobal.messageManager.ShowMessage(pResource);
    }

    /// <summary>
    /// Plays the hit sound, switches the level to SaveState, then reacts by fish type. Assassin,
    /// Angler and Attachable record a left or right death cause from fromRight and ragdoll the
    /// character. The push's sign is the fish's x scale, so a normal-scale fish (1) pushes positive
    /// and a mirrored one (-1) negative. Electra only triggers a falling animation; other types get
    /// only the sound and the state change.
    /// </summary>
    public void FishHit(Fish pFish)
	{
		// SFX
		PlayGlobal.characterManager.character.PlayFishHitSFX();

        // pause updating
		PlayGlobal.level.currentGameState = PlayLevel.GameState.SaveState;

        if (pFish.type == Fish.Type.Assassin || pFish.type == Fish.Type.Angler || pFish.type == Fish.Type.Attachable) 
		{
            // store means of death
			if(pFish.fromRight)
			{
				PlayGlobal.level.meansOFDeath = "Fish_Hit_Right";
			}
			else
			{
				PlayGlobal.level.meansOFDeath = "Fish_Hit_Left";
			}

			Rigidbody fishBody = pFish.GetComponentInChildren<Rigidbody>();

			if (pFish.type == Fish.Type.Assassin) 
			{
				// Full horizontal force from the fish body's position, and the fish itself is
				// ragdolled the other way with a fifth of the force. Example: force 500 and scale
				// 1 give +500 to the character and -100 to the fish.
				PlayGlobal.characterManager.character.RagdollDeath(pFish.transform.localScale.x * Mathf.Abs(physxHorizForce), physxVerticalForce, ragDuration, ForceMode2D.Impulse, fishBody.transform.position);
				pFish.Ragdollify(new Vector3(-pFish.transform.localScale.x * Mathf.Abs(physxHorizForce / 5), -700, 0));
			}
			else if(pFish.type == Fish.Type.Attachable)
			{
				// Attachable uses a third of the force: 600 becomes 200, signed by the fish's
				// scale.
				PlayGlobal.characterManager.character.RagdollDeath(pFish.transform.localScale.x * Mathf.Abs(physxHorizForce / 3), physxVerticalForce, ragDuration, ForceMode2D.Impulse, fishBody.transform.position);
			}
			else 
			{
				// The Angler's push starts at its attack transform. The as cast yields null for
				// any other class.
				FishAngler angler = pFish as FishAngler;
				PlayGlobal.characterManager.character.RagdollDeath(pFish.transform.localScale.x * Mathf.Abs(physxHorizForce), physxVerticalForce, ragDuration, ForceMode2D.Impulse, angler.attackTransform.position);
			}
        }
		else if (pFish.type == Fish.Type.Electra) 
		{
			PlayGlobal.characterManager.character.animator.SetTrigger("IsFallingForward");
		}
    }

	/// <summary>
	/// Uses the absolute horizontal force, so a bomb always pushes toward positive x, starting from
	/// the given bomb position.
	/// </summary>
	public void BombHit(Vector3 pPosition)
	{
        // sfx
        GlobalReference.audio.PlayClip("CHARACTER JACK HIT", "SFX");

		// pause updating
		PlayGlobal.level.currentGameState = PlayLevel.GameState.SaveState;

		// hit detection
        PlayGlobal.characterManager.character.RagdollDeath(Mathf.Abs(physxHorizForce), physxVerticalForce, ragDuration, ForceMode2D.Impulse, pPosition);
	}

    /// <summary>
    /// Records the same left or right death cause as FishHit. The ragdoll only happens when a
    /// Rigidbody exists in the fish's hierarchy; otherwise the state still becomes SaveState, with
    /// only the sound played.
    /// </summary>
    public void DrillerHit(Fish pFish)
	{
        // sfx
        GlobalReference.audio.PlayClip("FISH DRILLER DRILL IMPACT", "SFX");

		// pause updating
		PlayGlobal.level.currentGameState = PlayLevel.GameState.SaveState;

		// store means of death
		if(pFish.fromRight)
		{
			PlayGlobal.level.meansOFDeath = "Fish_Hit_Right";
		}
		else
		{
			PlayGlobal.level.meansOFDeath = "Fish_Hit_Left";
		}

        Rigidbody fishBody = pFish.GetComponentInChildren<Rigidbody>();
		
		// hit detection
        if(fishBody != null)
        {
            PlayGlobal.characterManager.character.RagdollDeath(pFish.transform.localScale.x * Mathf.Abs(physxHorizForce), physxVerticalForce, ragDuration, ForceMode2D.Impulse, fishBody.transform.position);
        }
    }
    #endregion
    #region Bomb Stuff
    /// <summary>
    /// The tell shows when at least one tracked bomb has delay set and the scene is not paused; it
    /// hides while paused or when no bombs are tracked.
    /// </summary>
    private void CheckForBombTell()
    {
        int i; // used for finding match
        bool delay = false;

        if (bombs.Count > 0)
        {
            for (i = 0; i < bombs.Count; i++)
            {
                if (bombs[i].delay)
                {
                    delay = true;
                    break;
                }
            }

            if (!Global.scene.paused)
            {
                if (delay)
                {
                    bombTell.SetActive(true);
                }
                else
                {
                    bombTell.SetActive(false);
                }
            }
            else
            {
                bombTell.SetActive(false);
            }
        }
        else
        {
            bombTell.SetActive(false);
        }
    }

    /// <summary>
    /// The null check relies on Unity's == treating destroyed objects as null, so bombs already
    /// destroyed are skipped; the list is cleared either way.
    /// </summary>
    private void DestroyAllBombs()
    {
        if (bombs.Count > 0)
        {
            for (int i = 0; i < bombs.Count; i++)
            {
                if (bombs[i] != null)
                {
                    Destroy(bombs[i].gameObject);
                }
            }
        }

        bombs.Clear();
    }

    /// <summary>
    /// Matches by reference and removes only the first occurrence. A bomb not in the list is
    /// neither removed nor destroyed.
    /// </summary>
    public void DestroySpecificBomb(BomberBomb pBomb)
    {
        if (bombs.Count > 0)
        {
            for (int i = 0; i < bombs.Count; i++)
            {
                if (bombs[i] == pBomb)
                {
                    Destroy(bombs[i].gameObject);
                    bombs.RemoveAt(i);

                    break;
                }
            }
        }
    }
    #endregion
    #region Fish Stuff
    /// <summary>
    /// Matches by reference, destroys the first match and removes it from fishes. A fish not in the
    /// list is left untouched.
    /// </summary>
    public void DestroyFish(Fish pFish)
    {
        for (int i = 0; i < fishes.Count; i++)
        {
            if (fishes[i] == pFish)
            {
                Destroy(fishes[i].gameObject);
                fishes.RemoveAt(i);

                break;
            }
        }
    }

    /// <summary>
    /// Destroys every tracked fish without null checks, clears the list, and also clears the
    /// character manager's attached-fish list.
    /// </summary>
    private void DestroyAllFish()
    {
        for (int i = 0; i < fishes.Count; i++)
        {
            Destroy(fishes[i].gameObject);
        }

        fishes.Clear();

        //for dagger attacher
        PlayGlobal.characterManager.ClearAttachedFishList();
    }
    #endregion
    #region General Stuff
    /// <summary>
    /// Bombs go first, then fish. Spawn timers, pools and timed effects are not reset here.
    /// </summary>
    public void DestroyAllObstacles()
    {
        DestroyAllBombs();
        DestroyAllFish();
    }
	#endregion

    #region Sticky Shit
    /// <summary>
    /// Calling this while already slimed restarts the timer, so the effect lasts logSlimedLife from
    /// the latest call. The log manager and the character's gravity are updated after logSlimed is
    /// set.
    /// </summary>
    public void StartLogSlimed()
    {
        logSlimed = true;
        logSlimedTimer = 0.0f;

        PlayGlobal.logMananger.LogSlimedOn();

        PlayGlobal.characterManager.AdjustMaxGravity();
    }

    /// <summary>
    /// Called from Update when the slime time runs out, or when play becomes inactive while
    /// unpaused.
    /// </summary>
    private void EndLogSlimed()
    {
        logSlimedTimer = 0.0f;
        logSlimed = false;

        PlayGlobal.logMananger.LogSlimedOff();

        PlayGlobal.characterManager.AdjustMaxGravity();
    }
    #endregion
    #region Minnow Stuff
    /// <summary>
    /// pFromRight sets the sign of the push applied each frame. The timer is not reset, so a new
    /// hit during an active push only uses up the remaining time.
    /// </summary>
    public void StartMinnowEffect(bool pFromRight)
    {
        minnowRight = pFromRight;

        // sfx
        GlobalReference.audio.PlayClip("FISH MINNOW IMPACT", "FISH");

        minnowHit = true;
    }

    /// <summary>
    /// Adds minnowForce per second to the level's minnowForce: positive from the right, negative
    /// from the left. At 60 fps and 0.2, each frame adds about 0.0033.
    /// </summary>
    private void ApplyMinnowEffect()
    {
        if (minnowRight)
        {
            PlayGlobal.level.minnowForce += Time.deltaTime * minnowForce;
        }
        else
        {
            PlayGlobal.level.minnowForce -= Time.deltaTime * minnowForce;
        }
    }

    /// <summary>
    /// Sets the level's minnowForce straight to zero and clears the timer, so the next hit starts
    /// from a full duration.
    /// </summary>
    private void EndMinnowEffect()
    {
        minnowTimer = 0.0f;
        PlayGlobal.level.minnowForce = 0.0f;

        minnowHit = false;
    }
    #endregion

    private void Events_Set()
    {
    }

}
