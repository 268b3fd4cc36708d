/*
 * Tracks the player's lifetime run distance against each level's distance range and bonus-level
 * distances, and queues banner data when a threshold is crossed. Start registers the instance
 * globally, loads the banner prefab and calls GetNextLevelandBonusRunDistances, which sets
 * setUnlockParameters. Update waits for that flag, then every half second calls SlowUpdate.
 * SlowUpdate refreshes the distance and runs the unlock checks, and those checks call CreateBanner
 * to append to EventBannerQeue. ShowQueudEvents then shows queued entries one at a time, walking
 * the queue with nextEventIndex rather than removing shown entries.
 */
using System.Collections.Generic;
using UnityEngine;
using PlaySession.PlayGame;

[System.Serializable]
public class EventsNotificationManager : MonoBehaviour
{
    public const int lastSavedBonusRun = 0;

	/// <summary>
	/// Accumulates frame time; SlowUpdate and the queue check run once it passes slowUpdateTimeMax,
	/// then it is zeroed.
	/// </summary>
	private float slowUpdateTimer = 0f;
	private float slowUpdateTimeMax = 0.5f;
	/// <summary>
	/// Path under Resources from which Start loads the banner prefab used by InstantiateBanner.
	/// </summary>
	private string bannerPath = "EventNotifications/EventBanner";
	private Object bannerObject;
	private GameObject currentBanner;
	private EventBanner bannerClass;
	/// <summary>
	/// Templates per event type; CreateBanner copies every entry whose eventType matches, so two
	/// entries of one type queue two banners.
	/// </summary>
	public List<EventBannerData> Events = new List<EventBannerData>();
	/// <summary>
	/// Entries are never removed one by one; nextEventIndex marks the next to show, and
	/// ResetEventQeue clears the list.
	/// </summary>
	public List<EventBannerData> EventBannerQeue = new List<EventBannerData>();
	/// <summary>
	/// Indexed by levelIndex when an environment unlock banner is built, so it needs an entry for
	/// every level that can be unlocked.
	/// </summary>
	public List<LevelUnlockNotificationData> levelUnlockPrompts = new List<LevelUnlockNotificationData>();

	public int eventIndex = 0;
    public int levelIndex;

	private int nextLevelUnlockIndex;
    private int bonusRunIndex;

    private float globalRunDistance;
    private float currentTotalRunDistance;
    private bool setUnlockParameters;

    /// <summary>
    /// Both thresholds start very high so nothing unlocks before GetNextLevelandBonusRunDistances
    /// sets real values; if no later bonus level is found, the old value stays.
    /// </summary>
    private float UnlockDistanceForNextBonusRun = 9999999f;
    private float UnlockDistanceForNextLevel = int.MaxValue;

    private int nextEventIndex = 0;
    /// <summary>
    /// A new banner is shown only while eventDisplayTimer is below this; the timer advances only
    /// while a banner object exists.
    /// </summary>
    private float eventvisibilityTime = 5f;
    private float eventDisplayTimer;

    [HideInInspector]
    public bool unlockedCoinRun;

	[HideInInspector]
	public bool unlockedNewLevel;

    /// <summary>
    /// These flags stop a banner from repeating each tick while the distance stays past a
    /// threshold; the 5-second reset in Update or ResetEventQeue clears them.
    /// </summary>
    private bool displayedLevelUnlockBanner;
    private bool displayedBonusRunUnlockBanner;

	private EventBannerData currentBannerData;

    /// <summary>
    /// Set when some level's distance range contains the current total; it enables the bonus-run
    /// check in SlowUpdate.
    /// </summary>
    private bool foundIndex;
    private bool nextLevelAvailable;

    private int lastUnlockedBonusRun;

	public int finalBonusRunInLevel;

    /// <summary>
    /// Set by a bonus-run unlock; Update then counts timeForBannerReset up to 5 s before clearing
    /// both displayed flags.
    /// </summary>
    private bool resetUnlockBannerNotification;
    private float timeForBannerReset;

    /// <summary>
    /// The last bonus level's activeDistance plus 5; bonus unlocks fire only below it. For example,
    /// with a last bonus at 3000, unlocks fire only while the total is under 3005.
    /// </summary>
    private float maxBonusZoneUnlockDistance;
    

    public GameObject RewardIncentiveDialogInstance;

    /// <summary>
    /// The total distance is set before the threshold search because the search compares level
    /// ranges against currentTotalRunDistance.
    /// </summary>
    private void Start()
    {
        PlayGlobal.GameNotificationManager = this;
        bannerObject = Resources.Load(bannerPath);

        globalRunDistance = GlobalReference.data.player.totalDistanceRun;
        // The total is this run's distance plus the saved lifetime distance.
        currentTotalRunDistance = PlayGlobal.level.distance + globalRunDistance;
        GetNextLevelandBonusRunDistances();

    }

    private void Update()
    {

        // Because && binds tighter than ||, the Playing state alone passes; otherwise the state
        // must be Idle, the store must be closed and at most one dialog may be open across both
        // dialog managers.
        if (PlayGlobal.dialogs.dialogs.Count + GlobalReference.dialogs.dialogs.Count <= 1 && (PlayGlobal.level.currentGameState == PlayLevel.GameState.Idle && !PlayGlobal.rewardsManager.AccessingStore) || PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
        {
            slowUpdateTimer += Time.deltaTime;

            if (currentBanner != null)
            {
                // Counted only while a banner exists, so it measures how long the current banner
                // has been up.
                eventDisplayTimer += Time.deltaTime;
            }

            if (resetUnlockBannerNotification)
            {
                timeForBannerReset += Time.deltaTime;

                // After 5 s both displayed flags clear, so the next threshold can raise a new
                // banner.
                if (timeForBannerReset > 5f)
                {
                    resetUnlockBannerNotification = false;
                    timeForBannerReset = 0f;
                    displayedLevelUnlockBanner = false;
                    displayedBonusRunUnlockBanner = false;
                }
            }

            // Nothing is checked or shown until thresholds have been computed at least once.
            if (slowUpdateTimer > slowUpdateTimeMax && setUnlockParameters)
            {
                slowUpdateTimer = 0f;

                SlowUpdate();
                
                if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
                {
                    // During play, queued banners are held until the run-off timer is 4.5 s past
                    // gameStartRunOffTime.
                    if (PlayGlobal.level.gameStartRunOffTimer > PlayGlobal.level.gameStartRunOffTime + 4.5f)
                    {
                        ShowQueudEvents();
                    }
                }
                else
                {
                    if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Idle)
                    {
                        ShowQueudEvents();
                    }
                }

                
            }
        }
    }

    /// <summary>
    /// Re-reads the saved lifetime distance; SlowUpdate adds the level distance to this base.
    /// </summary>
    public void SetGlobalDistanceStart()
    {
        globalRunDistance = GlobalReference.data.player.totalDistanceRun;
    }

    public void SlowUpdate()
    {        
        // Each part is floored, then the sum is floored. For example, 12.7 + 100.4 gives 12 + 100
        // = 112.
        currentTotalRunDistance = Mathf.Floor(Mathf.Floor(PlayGlobal.level.distance) + Mathf.Floor(globalRunDistance));


        // Unlock checks run only during play, so distance gained in other states is checked on the
        // next Playing tick.
        if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing && setUnlockParameters)
        {
            if (nextLevelAvailable)
            {
                CheckLevelUnlock();
            }

            if (foundIndex)
            {
                CheckNextBonusRunUnlock();
            }
        }
    }

	/// <summary>
	/// Finds the first level whose runDistanceRange contains the total, inclusive at both ends, and
	/// stores levelIndex. It sets the next level's start as the level threshold and picks the first
	/// bonus level beyond the total. If no range matches, levelIndex is 0, foundIndex is false and
	/// the thresholds keep their old values. The two branches differ only for the last level: false
	/// keeps nextLevelAvailable true with an int.MaxValue threshold, while true clears it and uses
	/// 999999.
	/// </summary>
	public void GetNextLevelandBonusRunDistances(bool pGameIsPlaying = false)
	{
		
        levelIndex = 0;
        bool breakfromLoop = false;

        if (!pGameIsPlaying)
        {
            foundIndex = false;
            nextLevelAvailable = false;

            for (int i = 0; i < GlobalReference.data.levels.dataLevels.Count; i++)
            {
                if (GlobalReference.data.levels.dataLevels[i].runDistanceRange.from <= currentTotalRunDistance && GlobalReference.data.levels.dataLevels[i].runDistanceRange.to >= currentTotalRunDistance) // if the current levels active run distance if between distance of the player is < then used earned
                {
                    foundIndex = true;
                    levelIndex = i;

                    if (i < GlobalReference.data.levels.dataLevels.Count)
                    {
                        nextLevelAvailable = true;

                        
                            if (i == GlobalReference.data.levels.dataLevels.Count - 1)
                            {
                                UnlockDistanceForNextLevel = int.MaxValue;
                            }
                            else
                            {
                                UnlockDistanceForNextLevel = GlobalReference.data.levels.dataLevels[(levelIndex + 1)].runDistanceRange.from;
                            }
                            // Reads the last element of bonusLevels, so the matched level needs at
                            // least one bonus level.
                            maxBonusZoneUnlockDistance = GlobalReference.data.levels.dataLevels[levelIndex].bonusLevels[GlobalReference.data.levels.dataLevels[levelIndex].bonusLevels.Count - 1].activeDistance + 5;
                        

                        breakfromLoop = true;
                    }
                }

                if (breakfromLoop)
                {
                    break;
                }
                
            }

            if (foundIndex)
            {
                // Takes the first bonus level, in list order, whose activeDistance is strictly
                // greater than the total. With distances 200, 500 and 900 and a total of 520, it
                // picks index 2 with a threshold of 900.
                for (int i = 0; i < GlobalReference.data.levels.dataLevels[levelIndex].bonusLevels.Count; i++)
                {
                    if (currentTotalRunDistance < GlobalReference.data.levels.dataLevels[levelIndex].bonusLevels[i].activeDistance)
                    {
                        UnlockDistanceForNextBonusRun = GlobalReference.data.levels.dataLevels[levelIndex].bonusLevels[i].activeDistance;
                        bonusRunIndex = i;
                        break;
                    }
                }
            }
        }
        else
        {
            foundIndex = false;
            nextLevelAvailable = false;
            
			levelIndex = 0;


            bool breakLoop = false;

            for (int i = 0; i < GlobalReference.data.levels.dataLevels.Count; i++)
            {
                if (GlobalReference.data.levels.dataLevels[i].runDistanceRange.from <= currentTotalRunDistance && GlobalReference.data.levels.dataLevels[i].runDistanceRange.to >= currentTotalRunDistance) // if the current levels active run distance if between distance of the player is < then used earned
                {
                    foundIndex = true;
                    levelIndex = i;

                    if (i < GlobalReference.data.levels.dataLevels.Count)
                    {
                        if (i == GlobalReference.data.levels.dataLevels.Count - 1)
                        {
                            // On the last level nextLevelAvailable goes false, so SlowUpdate stops
                            // calling CheckLevelUnlock.
                            nextLevelAvailable = false;
                            UnlockDistanceForNextLevel = 999999f;
                        }
                        else
                        {
                            nextLevelAvailable = true;
                            UnlockDistanceForNextLevel = GlobalReference.data.levels.dataLevels[(levelIndex + 1)].runDistanceRange.from;
                        }
                        maxBonusZoneUnlockDistance = GlobalReference.data.levels.dataLevels[levelIndex].bonusLevels[GlobalReference.data.levels.dataLevels[levelIndex].bonusLevels.Count - 1].activeDistance + 5;


                        breakLoop = true;
                    }
                }

                if (breakLoop)
                {
                    break;
                }
            }

            if (foundIndex)
            {
                for (int i = 0; i < GlobalReference.data.levels.dataLevels[levelIndex].bonusLevels.Count; i++)
                {
                    if (currentTotalRunDistance < GlobalReference.data.levels.dataLevels[levelIndex].bonusLevels[i].activeDistance)
                    {
                        UnlockDistanceForNextBonusRun = GlobalReference.data.levels.dataLevels[levelIndex].bonusLevels[i].activeDistance;
                        bonusRunIndex = i;
                        break;
                    }
                }
            }
        }

        // Set on every call, even when no level matched, which lets Update start its slow ticks.
        setUnlockParameters = true;

    }

    /// <summary>
    /// Thresholds are recomputed before CreateBanner so that levelIndex already points at the new
    /// level, whose name from levelUnlockPrompts goes into the banner. The displayed flag is not
    /// cleared here; it clears only through the reset the bonus unlock starts, or through
    /// ResetEventQeue.
    /// </summary>
    public void CheckLevelUnlock()
    {
        if (currentTotalRunDistance >= UnlockDistanceForNextLevel && !displayedLevelUnlockBanner)
        {
            

            PlayGlobal.backgroundManager.UpdateBgTextures();
            GetNextLevelandBonusRunDistances(true);

            PlayGlobal.GameNotificationManager.CreateBanner(EventBannerData.EventTypes.UnlockedNewEnvironment);
           
            displayedLevelUnlockBanner = true;
			unlockedNewLevel = true;
            Analytics.Submit_Event_WithValue("PLAY", "GameLevelUp", 1, (levelIndex+2).ToString());
        }
    }

	public void CheckNextBonusRunUnlock()
    {
         // Fires when the total lies in the window from UnlockDistanceForNextBonusRun up to, but
         // not including, maxBonusZoneUnlockDistance.
         if (currentTotalRunDistance < maxBonusZoneUnlockDistance && currentTotalRunDistance >= UnlockDistanceForNextBonusRun && !displayedBonusRunUnlockBanner)
        {            
			// The banner and analytics use the current bonusRunIndex, so they must run before the
			// recompute advances it to the next bonus level.
			PlayGlobal.GameNotificationManager.CreateBanner(EventBannerData.EventTypes.UnlockedBonusLevel);
            Analytics.Submit_Event_WithoutValue("PLAY", "Game Bonus Level Unlocked", " Level : " + (levelIndex + 1).ToString() + " , Bonus Run:" + (bonusRunIndex + 1).ToString());
            GetNextLevelandBonusRunDistances(true);

            displayedBonusRunUnlockBanner = true;

			unlockedCoinRun = true;

            resetUnlockBannerNotification = true;
        }
    }

	/// <summary>
	/// Builds one queued entry per matching template with an uppercase title. An environment unlock
	/// takes the level name at levelIndex and ignores pForcedText. Other types use the template
	/// description when no text is forced, and the forced text otherwise.
	/// </summary>
	public void CreateBanner(EventBannerData.EventTypes pEventType, string pForcedText = "")
	{
		for (int i = 0; i < Events.Count; i++) 
		{
			if (pEventType == Events[i].eventType) 
			{
				currentBannerData = new EventBannerData();
				currentBannerData.eventType = pEventType;
				currentBannerData.eventTitle = Events[i].eventTitle.ToUpper();
				
				
				currentBannerData.eventDescription = string.Empty;

                if (pForcedText == string.Empty && pEventType != EventBannerData.EventTypes.UnlockedNewEnvironment)
				{
					
					currentBannerData.eventDescription = Events[i].eventDescription.ToUpper();
				}
                else if (pEventType == EventBannerData.EventTypes.UnlockedNewEnvironment)
                {
                    currentBannerData.eventDescription = levelUnlockPrompts[levelIndex].name.ToUpper();              


                    // In play, an environment unlock grants the reward at the saved
                    // LevelRewardIndex, then increments the index and saves before checking
                    // completed levels.
                    if (PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
                    {
                        PlayGlobal.rewardsManager.SetUnlockedLevelReward(GlobalReference.data.player.LevelRewardIndex);
                        GlobalReference.data.player.LevelRewardIndex++;
                        GlobalReference.data.Save();
                        PlayGlobal.rewardsManager.CheckForCompletedLevels();
                    }
                    
                }               
                else
				{
					currentBannerData.eventDescription = pForcedText.ToUpper();
                }

                if (pEventType == EventBannerData.EventTypes.UnlockedNewEnvironment && PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing)
                {
                    if (PlayGlobal.rewardsManager.newRewardsAvailable == false)
                    {
                        PlayGlobal.rewardsManager.newRewardsAvailable = true;
                    }
                }
				
				EventBannerQeue.Add(currentBannerData);
				
            }
		}
		
	}

	/// <summary>
	/// Shows the next entry only when none is on screen. Destroyed Unity objects compare equal to
	/// null, so the next banner appears after the previous one's lifespan ends. If a banner
	/// outlives eventvisibilityTime, the timer passes 5 and nothing more appears until the timer is
	/// zeroed.
	/// </summary>
	public void ShowQueudEvents()
	{
        if (nextEventIndex < EventBannerQeue.Count && (eventDisplayTimer < eventvisibilityTime) && currentBanner == null)
        {
            InstantiateBanner(EventBannerQeue[nextEventIndex]);
            eventDisplayTimer = 0f;
        }

        
			
	}

	public void DestroyExistingBanner()
	{
		if (currentBanner != null)
		{
			Destroy(currentBanner);
		}
	}

	/// <summary>
	/// Clears the queue, the display timer and both displayed flags, so earlier thresholds can
	/// raise banners again.
	/// </summary>
	public void ResetEventQeue()
	{
		EventBannerQeue.Clear();
		nextEventIndex = 0;
        eventDisplayTimer = 0f;
        displayedLevelUnlockBanner = false;
        displayedBonusRunUnlockBanner = false;
	}

	public void InstantiateBanner(EventBannerData oEventData)
    {
        GlobalReference.audio.PlayClip("BANNER SHOWN", "SFX");

        eventDisplayTimer = 0f;

        // A reward-earned entry opens a dialog instead; currentBanner is not set, so the next
        // entry can show on the following slow tick.
        if (oEventData.eventType != EventBannerData.EventTypes.RewardEarnedDialog) {
            currentBanner = Instantiate(bannerObject) as GameObject;
            bannerClass = currentBanner.GetComponent<EventBanner>();
            bannerClass.SetNotificaitonText(oEventData.eventTitle, oEventData.eventDescription);
        } else {
            GlobalReference.dialogs.Open("REWARD EARNED");
        }
        // The index advances for both banners and dialogs.
        nextEventIndex++;

		if (oEventData.eventType == EventBannerData.EventTypes.CompletedObjective)
		{
			// Completing an objective increments the saved lifetime count when its banner is
			// shown, not when it is queued.
			GlobalReference.data.player.objectivesCompleted++;
            Analytics.Submit_Event_WithoutValue("PLAY", "ObjectiveAchieved_" + oEventData.eventDescription, GlobalReference.data.player.launchCount.ToString());
            Analytics.Submit_Event_WithValue("PLAY", "ObjectiveAchieved_Lifetime_plus", GlobalReference.data.player.objectivesCompleted, GlobalReference.data.player.objectivesCompleted.ToString());

            if (GlobalReference.data.player.objectivesCompleted >= 1)
            {
                Analytics.Submit_Event_WithValue("PLAY", "ObjectiveAchieved_Lifetime_minus", GlobalReference.data.player.objectivesCompleted - 1, (GlobalReference.data.player.objectivesCompleted-1).ToString());
            }
		}
    }

	/// <summary>
	/// Queues one sample of each of four types; each type adds one entry per matching template.
	/// </summary>
	public void CreateTestEventsLate()
	{
		CreateBanner(EventBannerData.EventTypes.CompletedObjective);
        CreateBanner(EventBannerData.EventTypes.ItemsAvailableInStore);
        CreateBanner(EventBannerData.EventTypes.UnlockedBonusLevel);
        CreateBanner(EventBannerData.EventTypes.UnlockedNewEnvironment);
	}
}
