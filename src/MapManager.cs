/*
 * Drives the level map screen. Awake loads reward and avatar prefabs, picks the first coin drop
 * interval, restores the saved map position and caches map parts. After a frame, Start aligns
 * every level's side art to level 0 and, with a valid friends session, places friend avatars. Set
 * configures each MapLevel, then after a frame either computes and saves a new map target or
 * finishes at once through PlayerAnimationComplete. That method enables dragging, fires the
 * callback once and later shows banners. Update drops random rewards and toggles map parts as the
 * map moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapManager : MonoBehaviour
{
    public MapLevel[] levels;
    public MapPlayerSimple player;
    public InputColliderTouchDragger dragger;
    public Transform coinTarget;
    public GameObject[] achoredPaddingsLeft;
    public GameObject[] achoredPaddingsRight;

    [HideInInspector]
    public bool aniamteMap;

    const string BONUS_LEVEL_PATH = "Art/BonusLevel";
    const string FB_FRIEND_AVATAR = "Art/FriendAvatar";
    const string LEVEL_COIN = "Collectibles/Map/Map_Coin_New";
    const string LEVEL_PELT = "Collectibles/Map/Map_Pelt_New";
	
	int activeLevelIndex;

    private Vector3 mapDraggerTargetPosition = Vector3.zero;
    private Vector3 mapDraggerInitPosition = Vector3.zero;
    float lastSavedDraggerY;

    float lerpValue = 0; //vector component lerp val for map traverse
    float tweenLerpVal;

    GameObject bonusSource;
    GameObject friendAvatar;
    GameObject mapCoin;
    GameObject mapPelt;

    float coinDropTimer;
    float coinDropTime;

    bool startDropping;

    List<GameObject> oAvatars = new List<GameObject>();

    bool eventsSet;

    void Awake()
    {
        bonusSource = Resources.Load(BONUS_LEVEL_PATH) as GameObject;
        friendAvatar = Resources.Load(FB_FRIEND_AVATAR) as GameObject;
        mapCoin = Resources.Load(LEVEL_COIN) as GameObject;
        mapPelt = Resources.Load(LEVEL_PELT) as GameObject;

        // The current level index chooses whose coin drop range seeds the first interval; Set
        // reads the index again later.
        activeLevelIndex = GlobalReference.levelManager.GetCurrentLevelIndex();
        coinDropTime = Random.Range(GlobalReference.data.levels.dataLevels[activeLevelIndex].coinDropRange.min, GlobalReference.data.levels.dataLevels[activeLevelIndex].coinDropRange.max);

        // The saved y becomes both lerp start and target, so SetLerpValue leaves the map in place
        // until a new target is computed.
        lastSavedDraggerY = GlobalReference.data.levels.lastMapPositionY;
        mapDraggerTargetPosition.y = lastSavedDraggerY;
        mapDraggerInitPosition = mapDraggerTargetPosition;

        avatarSorter = GetComponent<MapAvatarSorter>();

        // Parts_Init reads the first entry, so parts must hold at least one element.
        Parts_Init();
        if( avatarSorter == null){
            Debug.Log("Crash inevitable... AvatarSorter script is not attached!!!!");
            // Debug.Break only pauses the Editor; later friend placement calls avatarSorter
            // directly.
            Debug.Break();
        }
    }

    void Start()
    {
        // The restored target is handed to the dragger so the map opens at its saved position.
        dragger.Focus(Vector3.zero, mapDraggerTargetPosition);
        StartCoroutine(AnchorArt());
    }

    void Update()
    {
        DropCoins();
        Parts_Visibility();
    }

    void OnDestroy()
    {
    }

    IEnumerator AnchorArt()
    {
        //wait for end of frame becose UI needs time to calculate
        yield return new WaitForEndOfFrame();

        // Starts at 1 because level 0 is the reference whose art x positions every other level
        // copies.
        for (int i = 1; i < levels.Length; i++)
        {
            Vector3 leftPosition = levels[i].artContentLeft.transform.localPosition;
            Vector3 rightPosition = levels[i].artContentRigth.transform.localPosition;

            leftPosition.x = levels[0].artContentLeft.transform.localPosition.x;
            rightPosition.x = levels[0].artContentRigth.transform.localPosition.x;
            
            levels[i].artContentLeft.transform.localPosition = leftPosition;
            levels[i].artContentRigth.transform.localPosition = rightPosition;
        }
        // Left and right paddings are indexed together, so achoredPaddingsRight needs at least as
        // many entries as achoredPaddingsLeft.
        for (int i = 0; i < achoredPaddingsLeft.Length; i++)
        {
            Vector3 leftPosition = achoredPaddingsLeft[i].transform.localPosition;
            Vector3 rightPosition = achoredPaddingsRight[i].transform.localPosition;
            
            leftPosition.x = levels[0].artContentLeft.transform.localPosition.x;
            rightPosition.x = levels[0].artContentRigth.transform.localPosition.x;
            
            achoredPaddingsLeft[i].transform.localPosition = leftPosition;
            achoredPaddingsRight[i].transform.localPosition = rightPosition;
        }

		//last step is to anchor map one
		Vector3 lp = levels[0].artContentLeft.transform.localPosition;
		Vector3 rp = levels[0].artContentRigth.transform.localPosition;
		lp.y = 0;
		rp.y = 0;
		
		// Component Destroy takes effect at the end of the frame; the zeroed positions are written
		// right after.
		Destroy(levels[0].artContentLeft.GetComponent<UIScreenAnchor>());
		Destroy(levels[0].artContentRigth.GetComponent<UIScreenAnchor>());
		
		levels[0].artContentLeft.transform.localPosition = lp;
		levels[0].artContentRigth.transform.localPosition = rp;

        friendPosition = Vector3.zero;
        // The friend column starts 180 units right of level 0's left art; for example, left art at
        // x −300 gives −120, which ShowFriendsProgress then mirrors per friend.
        friendXpos = lp.x + FRIEND_X_OFFSET;

        if (Prime31.FacebookCombo.isSessionValid())
        {
            ShowFriendsProgress();
        }

    }

    /// <summary>
    /// Must run before PlayerAnimationComplete, which invokes the stored callback without a null
    /// check. Level i is paired with dataLevels[i], so dataLevels needs at least levels.Length
    /// entries.
    /// </summary>
    public void Set(bool pRateTheGamePossible, System.Action pCallback)
    {

        rateTheGamePossible = pRateTheGamePossible;
        _callback = pCallback;

        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].Set(GlobalReference.data.levels.dataLevels[i], bonusSource, i);
        }

        activeLevelIndex = GlobalReference.levelManager.GetCurrentLevelIndex();
        //for the time being disable it
        dragger.Disable();
        StartCoroutine(SetMapProgress());
    }

    IEnumerator SetMapProgress()
    {
        yield return new WaitForEndOfFrame();
        if (PlayGlobal.level.GetOpenMapAfterGameOver())
        {
            // After a run, only the target changes here; the dragger stays disabled and no
            // callback fires until PlayerAnimationComplete is called.
            SetMapDraggerTargetPosition(GlobalReference.levelManager.GetLevelProgression());
        }
        else
        {
            // Format "0M" shows no decimals and appends a literal M, e.g. 1234 shows as 1234M.
            player.SetGlobalDistanceTF(GlobalReference.data.player.totalDistanceRun.ToString("0M"));
            PlayerAnimationComplete();
        }

        // Coin drops begin only after map progress has been applied.
        startDropping = true;
    }

    public const float MAP_Y_OFFSET = -3208;
    public const float PLAYER_Y_OFFSET = 300;
    public const float FRIEND_X_OFFSET = 180;

    void SetMapDraggerTargetPosition(float pPlayerProgression){

        // Example: progression 0.5 on level index 1 gives 0.5 × −3208 + 0.5 × 300 − 3208 = −4662,
        // the negative of the y ShowFriendsProgress computes for the same progress.
        mapDraggerTargetPosition.y = (pPlayerProgression * MAP_Y_OFFSET) + (pPlayerProgression * PLAYER_Y_OFFSET) + (MAP_Y_OFFSET * activeLevelIndex);
        SaveLastPosition();
    }

    private System.Action _callback;
    MapAvatarSorter avatarSorter;
    Vector3 friendPosition;
    float friendXpos;
    bool rateTheGamePossible;
	
	public float delayBeforeNotificationDisplay = 1f;


    public void ShowFriendsProgress()
    {
        Debug.Log("SHOW FRIENDS>>>>>>>>>>>>>>>>>>>>>>>>>>>");
        //first remove all objects we have
        for (int i = 0; i < oAvatars.Count; i++)
        {
            GameObject.DestroyImmediate(oAvatars[i]);
        }
        // Clearing old avatars and sorter data lets this method run again without duplicating
        // friends.
        oAvatars.Clear();
        avatarSorter.ClearData();

        //we are gonna aquire friends
        List<FacebookFriendData> dFriends = FaceBookScorePostManager.instance.GetFaceBookFriendsData();

        for (int i = 0; i < dFriends.Count; i++)
        {
            // Trace with friendXpos −120: friend 0 flips to 120 with the flag false, 1 to −120
            // with it true, 2 back to 120 and 3 to −120. friendXpos persists, so a second call
            // starts from the last value.
            bool forcedPosition = false;

            //set the position 
            if (i == 0)
            {
                friendXpos *= -1;
                forcedPosition = false;
            }
            else
            {
                if (i % 2 == 0)
                {
                    forcedPosition = false;
                    friendXpos = Mathf.Abs(friendXpos);
                }
                else
                {
                    forcedPosition = true;
                    friendXpos *= -1;
                }
            }

            // int.Parse throws FormatException on a non-integer score string, which stops
            // placement of every later friend.
            int playersScore = int.Parse(dFriends[i].friendScore);

            int playerLevelIndex = GlobalReference.levelManager.GetFriendsLevelIndex(playersScore);
            float playerProgression = GlobalReference.levelManager.GetFriendProgression(playersScore, playerLevelIndex);
            float playerXpos = friendXpos;

            // Example: progression 0.5 on level index 1 gives 1604 − 150 + 3208 = 4662, the same
            // vertical spacing MapLevel uses for bonus markers.
            friendPosition.y = (playerProgression * -MAP_Y_OFFSET) + (playerProgression * -PLAYER_Y_OFFSET) + (-MAP_Y_OFFSET * playerLevelIndex);
            friendPosition.x = playerXpos;

            dFriends[i]._localPosition = friendPosition;
            dFriends[i].presentedOnLeftSide = forcedPosition;
            avatarSorter.AddItemToAvatars(dFriends[i]);
        }

        // Avatars are only sorted here; StartRenderingFriends instantiates them a frame later.
        avatarSorter.SortItSir();

        StartCoroutine(StartRenderingFriends());
    }

    IEnumerator StartRenderingFriends()
    {
		yield return new WaitForEndOfFrame();
		
        List<FacebookFriendData> leftSideAL = avatarSorter.GetLeftList();
        List<FacebookFriendData> rightSideAL = avatarSorter.GetRightList();
		
        for (int i = 0; i < leftSideAL.Count; i++)
        {
            PlaceFriendOnMap(leftSideAL[i]);
        }
        for (int i = 0; i < rightSideAL.Count; i++)
        {
            PlaceFriendOnMap(rightSideAL[i]);
        }

    }

    void PlaceFriendOnMap(FacebookFriendData pData)
    {
        MapFriendAvatar avatar = GameObject.Instantiate(friendAvatar).GetComponent<MapFriendAvatar>();
        // Parenting to the dragger's target makes avatars scroll with the map; localPosition is
        // set afterwards because assigning parent keeps the world position.
        avatar.transform.parent = dragger.target.transform;
        avatar.transform.localPosition = pData._localPosition;
        avatar.Set(pData, pData.presentedOnLeftSide);
        oAvatars.Add(avatar.gameObject);
    }

    public void PlayerAnimationComplete()
    {
        dragger.Enable();

        // The player is reparented on every call, but the callback, bonus event hookup and
        // notifications happen only once, guarded by eventsSet.
        player.transform.parent = levels[activeLevelIndex].transform;
        if (!eventsSet)
        {
            _callback();
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i].Set_Bonus_Events();
            }
            StartCoroutine(ShowNotificationDelayed());
            eventsSet = true;
        }
    }

    void SaveLastPosition()
    {
        GlobalReference.data.levels.lastMapPositionY = mapDraggerTargetPosition.y;
        // Persists the map y so the next Awake restores it as the starting position.
        GlobalReference.data.SaveLevels(false);
    }

    void DropCoins()
    {
        if (startDropping)
        {
            coinDropTimer += Time.deltaTime;
            // Example: a drop range of 2 to 5 might yield 3.4; after 3.4 seconds a reward drops,
            // the timer resets and a fresh interval is drawn.
            if (coinDropTimer >= coinDropTime)
            {
                coinDropTimer = 0;
                coinDropTime = Random.Range(GlobalReference.data.levels.dataLevels[activeLevelIndex].coinDropRange.min, GlobalReference.data.levels.dataLevels[activeLevelIndex].coinDropRange.max);
                DropIt();
            }
        }
    }

    void DropIt()
    {
        // Integer Random.Range returns 0 to 99; with premiumDropChance 10, values 0 to 9 (10%)
        // give a pelt and the rest a coin.
        float random = Random.Range(0, 100);
        MapReward reward;
        if (random < GlobalReference.data.levels.dataLevels[activeLevelIndex].premiumDropChance)
        {
            reward = GameObject.Instantiate(mapPelt).GetComponent<MapReward>();
        }
        else
        {
            reward = GameObject.Instantiate(mapCoin).GetComponent<MapReward>();
        }
        // Integer Random.Range excludes the upper bound, so the index stays in range; the reward
        // sits at its spawn point's origin.
        int spawnIndex = Random.Range(0, levels[activeLevelIndex].coinSpawnLocations.Length);
        reward.transform.parent = levels[activeLevelIndex].coinSpawnLocations[spawnIndex].transform;
        reward.transform.localPosition = Vector3.zero;
    }

    IEnumerator ShowNotificationDelayed()
    {
    	yield return new WaitForSeconds(delayBeforeNotificationDisplay);
    	ShowNotifications();
    }

    /// <summary>
    /// Each flag is checked on its own, so one call can create up to three banners; clearing each
    /// flag shows its banner once.
    /// </summary>
    public void ShowNotifications()
    {
        if (PlayGlobal.rewardsManager.newRewardsAvailable)
        {
            PlayGlobal.GameNotificationManager.CreateBanner(EventBannerData.EventTypes.RewardEarnedDialog,string.Empty);
            PlayGlobal.rewardsManager.newRewardsAvailable = false;
        }
        if (PlayGlobal.GameNotificationManager.unlockedCoinRun)
        {
            PlayGlobal.GameNotificationManager.CreateBanner(EventBannerData.EventTypes.UnlockedBonusLevel,string.Empty);
            PlayGlobal.GameNotificationManager.unlockedCoinRun = false;
        }
        if (PlayGlobal.GameNotificationManager.unlockedNewLevel)
        {
            PlayGlobal.GameNotificationManager.CreateBanner(EventBannerData.EventTypes.UnlockedNewEnvironment, string.Empty);
            PlayGlobal.GameNotificationManager.unlockedNewLevel = false;
        }
    }

    public void Rate()
    {
        // Does nothing unless Set allowed rating.
        if (rateTheGamePossible)
        {
            GlobalReference.data.player.RateTheGame();
        }
    }

    //draggin the fabolous map, we get py param as lerp value
    //and set the lerp
    public void SetLerpValue(float xLerpValue)
    {
        // Example: 0 gives the restored saved position and 1 gives the target from
        // SetMapDraggerTargetPosition; Vector3.Lerp clamps values outside 0 to 1.
        dragger.target.transform.localPosition = Vector3.Lerp(mapDraggerInitPosition, mapDraggerTargetPosition, xLerpValue);
    }

    /// <summary>
    /// Map chunk with the vertical range it covers, used to switch chunks on and off.
    /// </summary>
    [System.Serializable]
    public class MapPart{
        public GameObject asset;
        public Range bounds;
    }

    public MapPart[] parts;
    private Transform[] partsTransforms;
    private Vector3 partsPosition;

    void Parts_Init(){
        partsTransforms = new Transform[parts.Length];
        for(int i=0; i<partsTransforms.Length; i++)
            partsTransforms[i] = parts[i].asset.transform;

        // The first part's world position is the reference for detecting map movement.
        partsPosition = partsTransforms[0].position;
    }

    void Parts_Visibility(){
        // Visibility is recomputed only when the first part has moved since the last check;
        // Unity's Vector3 comparison tolerates tiny differences.
        if(partsPosition != partsTransforms[0].position){
            partsPosition = partsTransforms[0].position;
            // A part stays active while its world y lies between −(to + 800) and −(from − 800);
            // bounds 1000 to 2000 keep it on for y from −2800 to −200.
            for(int i=0; i<parts.Length; i++)
                parts[i].asset.SetActive(
                    partsTransforms[i].position.y <= (parts[i].bounds.from - 800) * -1 &&
                    partsTransforms[i].position.y >= (parts[i].bounds.to   + 800) * -1
                );
        }
    }
}
