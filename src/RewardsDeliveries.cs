/*
 * Spawns reward-carrying bird objects at random intervals during a run and picks the payload each
 * one delivers. Start registers the instance globally, saves the initial tuning values, builds
 * weighted reward lists from DeliveriesSet, zeroes the reveal distance and loads the common bird
 * prefab. Update advances birdTimer after the run-off time once the tutorial's first phase is
 * done. In a bonus run it spawns without further checks; in normal play it needs the distance past
 * birdRevealDistance and gameIsInSession, which BeginRewardsDeliveries sets. CreateBird picks the
 * bird type from the game state, and GenerateReward draws a weighted random payload.
 * EndRewardsDeliveries and SetNormalGameplayRewardParameters tear the bird down and restore
 * settings.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using PlaySession.PlayGame;
using UnityEngine;

[System.Serializable]
public class RewardsDeliveries : MonoBehaviour {
	
	/// <summary>
	/// Start loads only commonBirdPath; CreateBird uses that prefab for both common and bonus
	/// birds.
	/// </summary>
	public const string commonBirdPath = "RewardsBirds/CommonBird";
	public const string rareBirdPath = "RewardsBirds/RareBird";
	public const string rewardBirdPath = "RewardsBirds/RareBird";
	public enum birdType {
		commonBird,
		rareBird,
		bonusBird
	}
	
	/// <summary>
	/// Set by BeginRewardsDeliveries and cleared by EndRewardsDeliveries; it gates spawning in
	/// normal play.
	/// </summary>
	bool gameIsInSession;
	public float birdLifeSpan = 10f;
	public float birdRevealDistance = 50f;
    public float DeliveryFallTime = 6f;
    /// <summary>
    /// Seconds between birds are drawn from this range with a float Random.Range. With 1 and 10,
    /// each delay is somewhere from 1 to 10 s.
    /// </summary>
    public float minimumDeliveryRate = 1f;
	public float maximumDeliveryRate = 10f;
    public int numberOfFishBucksInDelivery = 1;
    /// <summary>
    /// True from the spawn decision until CreateBird finishes, so Update does not start a second
    /// creation.
    /// </summary>
    [HideInInspector]public bool birdCreationInSession;
	[HideInInspector] public DeliveryReward rewardObject;
	[HideInInspector] public GameObject  birdGameobject;
	[HideInInspector] public float birdTimer;
	float timeToSpawnNxtBird;
	
	
	
	/// <summary>
	/// Position decides meaning: index 0 is common, 1 is rare and 2 is bonus. GenerateRewardsList
	/// reads all three, so the list needs at least three entries.
	/// </summary>
	public List<RewardsDeliveriesManager> DeliveriesSet = new List<RewardsDeliveriesManager>();
	
	/// <summary>
	/// Each payload's item is repeated about DeliveryChance times, so a uniform pick from the list
	/// is weighted by chance.
	/// </summary>
	List<RewardsDeliveryData.DeliveryType> CommonDeliveries = new List<RewardsDeliveryData.DeliveryType>();
	List<RewardsDeliveryData.DeliveryType> RareDeliveries = new List<RewardsDeliveryData.DeliveryType>();
	List<RewardsDeliveryData.DeliveryType> BonusRunDeliveries = new List<RewardsDeliveryData.DeliveryType>();
	List<birdType> birdsList = new List<birdType>();
	
	
	
	/// <summary>
	/// The sums of DeliveryChance, used as exclusive upper bounds for the random index into the
	/// matching list.
	/// </summary>
	int numOfCommonDeliveriesPossible;
	int numOfRareDeliveriesPossible;
    int numOfBonusRunDeliveriesPossible;
	
	
	private GameObject commonBird;
	private GameObject rareBird;
	private GameObject bonusBird;

    private bool setBonusRunRules;

    /// <summary>
    /// Snapshots of the inspector values taken in Start, so later changes can be undone.
    /// </summary>
    private float initialMinimumDeliveryRate;
    private float initialMaximumDeliveryRate;
    private float initialDeliveryFallTime;
    private float initialBirdRevealDistance;

    /// <summary>
    /// Balances captured when a bonus run starts; ResetRewardParameters subtracts them from the
    /// current balances to get the run's earnings.
    /// </summary>
    [HideInInspector]
    public float startingBonusRunSoftCoinCount;
    [HideInInspector]
    public float endingBonusRunSoftCoinCount;

    [HideInInspector]
    public int startingBonusRunHardCoinCount;
    [HideInInspector]
    public int endingBonusRunHardCoinCount;

    [HideInInspector]
    public int enteredBonusLevelWorld;
    [HideInInspector]
    public int enteredBonusLevel;

    birdType currentBirdType = birdType.commonBird;

	public Vector3 giftColliderSize = new Vector3(100f,100f,200f);

    /// <summary>
    /// GetInitialRewardParameters must run before SetBonusRunParameters, or the zeroed reveal
    /// distance would be saved as the original.
    /// </summary>
    public void Start()
    {
        PlayGlobal.rewardsDeliveriesManager = this;
        GetInitialRewardParameters();
        GenerateRewardsList();
        SetBonusRunParameters();
        commonBird = Resources.Load(commonBirdPath) as GameObject;
    }

    public void ShowRateMeDialog()
    {
        Debug.LogError(" Calling Rate Me dialog ");
    }

	public void Update()
    {
        // Runs once on the first BonusRun frame, zeroing the reveal distance so birds are not held
        // back by distance.
        if (PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun && !setBonusRunRules)
        {
            setBonusRunRules = true;
            SetBonusRunParameters();
        }

		if (PlayGlobal.level.gameStartRunOffTimer > PlayGlobal.level.gameStartRunOffTime && PlayGlobal.tutorialManager.completedFirstPhase)
		{
            if (PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun)
            {
                birdTimer += Time.deltaTime;
                if (birdGameobject == null && !birdCreationInSession && birdTimer > timeToSpawnNxtBird)
                {
                    birdCreationInSession = true;
                    CreateBird();
                }
            }
            else
            {
                if (PlayGlobal.level.distance > birdRevealDistance)
                {
                    // This parses as gameIsInSession && (Playing || BonusRun); BonusRun is already
                    // handled above, so only Playing reaches it in practice.
                    if (gameIsInSession && PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing || gameIsInSession && PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun)
                    {
                        birdTimer += Time.deltaTime;
                        if (birdGameobject == null && !birdCreationInSession && birdTimer > timeToSpawnNxtBird)
                        {
                            birdCreationInSession = true;
                            CreateBird();

                        }
                    }
                }

            }
            
			
		}
	}

    public void GetInitialRewardParameters()
    {
        initialMaximumDeliveryRate = maximumDeliveryRate;
        initialMinimumDeliveryRate = minimumDeliveryRate;

        initialDeliveryFallTime = DeliveryFallTime;
        initialBirdRevealDistance = birdRevealDistance;
    }

    /// <summary>
    /// Earnings are the current balance minus the snapshot. For example, 1250 coins now against
    /// 1000 at the start gives 250. It restores the rates and fall time, but not
    /// birdRevealDistance.
    /// </summary>
    public void ResetRewardParameters()
    {
       endingBonusRunSoftCoinCount = GlobalReference.data.player.coins - startingBonusRunSoftCoinCount;
       endingBonusRunHardCoinCount = GlobalReference.data.player.premiumCurrency - startingBonusRunHardCoinCount;

       Analytics.Submit_Event_WithValue("ECONOMY", "SourceSoft_BonusLevelTotal", (int)endingBonusRunSoftCoinCount, enteredBonusLevel.ToString() + " , Bonus Run: " + enteredBonusLevelWorld.ToString());
       Analytics.Submit_Event_WithValue("ECONOMY", "SourceHard_BonusLevelTotal", endingBonusRunHardCoinCount, enteredBonusLevel.ToString() + " , Bonus Run: " + enteredBonusLevelWorld.ToString());

       minimumDeliveryRate = initialMinimumDeliveryRate;
       maximumDeliveryRate = initialMaximumDeliveryRate;
       DeliveryFallTime = initialDeliveryFallTime;

       currentBirdType = birdType.commonBird;      
    }

    public void SetBonusRunParameters()
    {
        birdRevealDistance = 0f;
    }

    /// <summary>
    /// ResetDeliveries draws the next delay from the rates in effect before ResetRewardParameters
    /// restores them.
    /// </summary>
    public void SetNormalGameplayRewardParameters()
    {
        ResetDeliveries();
        birdRevealDistance = initialBirdRevealDistance;
        ResetRewardParameters();
    }

    public void ResetDeliveries()
    {
        ResetBirdTimer();
        DestroyBird();
    }
    
    public void BeginRewardsDeliveries()
    {
        Analytics.InitRunAnalytics();
        birdRevealDistance = initialBirdRevealDistance;
        if (PlayGlobal.tutorialManager.completedFirstPhase)
		{
			birdRevealDistance = initialBirdRevealDistance;
		}
		ResetBirdTimer();
		// Draws the first spawn delay of the run before spawning is enabled.
		timeToSpawnNxtBird = Random.Range(minimumDeliveryRate,maximumDeliveryRate);
		gameIsInSession = true;

        FaceBookScorePostManager.instance.ranFirstRun = true;
    }

	public void EndRewardsDeliveries()
	{
		gameIsInSession = false;

		// The bird that carries the reward is told to leave the screen before both objects are
		// destroyed.
		if (rewardObject != null)
        {
            rewardObject.BirdExitScreen();
        }

        Analytics.Submit_Event_WithValue("PLAY", "Game Birds Collected", Analytics.birds_Collected, Analytics.birds_Collected.ToString());
        // The collected-birds counter is zeroed after it is reported, so each run reports its own
        // total.
        Analytics.birds_Collected = 0;
		DestroyBird();
		DestroyDeliveryObject();
        
	}

	/// <summary>
	/// Appends spawnChance copies of each bird type to birdsList, then rebuilds the three payload
	/// lists. For example, common payloads Coins_1X with chance 3 and Gems with chance 1 give
	/// [C1,C1,C1,Gems]; the count is 4, so Gems is drawn 1 time in 4.
	/// </summary>
	public void GenerateRewardsList()
	{
		for (int i = 0; i < DeliveriesSet.Count; i++) 
		{
			for (int n = 0; n < DeliveriesSet[i].spawnChance; n++) 
			{
				if (i == 0) 
				{
					birdsList.Add(birdType.commonBird);
				}
				if (i == 1)
				{
					birdsList.Add(birdType.rareBird);
				}
                if (i == 2)
                {
                    birdsList.Add(birdType.bonusBird);
                }
			}
		}

		int payloadListCount = 0;
        int maxPayloads = 0;

		CommonDeliveries.Clear();
		RareDeliveries.Clear();
        BonusRunDeliveries.Clear();

        maxPayloads = DeliveriesSet[0].payloads.Count;


		if (maxPayloads > 0){
            for (int i = 0; i < maxPayloads; i++)
            {
                numOfCommonDeliveriesPossible += DeliveriesSet[0].payloads[i].DeliveryChance;
            }
			
			for (int i = 0; i < DeliveriesSet[0].payloads.Count; i++)
			{
				// The bound is the total chance, but the n < DeliveryChance test limits each item
				// to its own chance copies.
				for (int n = 0; n <= numOfCommonDeliveriesPossible; n++)
				{
					if (n < DeliveriesSet[0].payloads[i].DeliveryChance)
					{
                        CommonDeliveries.Add(DeliveriesSet[0].payloads[i].deliveryItem);
						
					}
				}
			}
		}
		numOfRareDeliveriesPossible = 0;
		
		maxPayloads = DeliveriesSet[1].payloads.Count;
		
        if (maxPayloads > 0)
        {
            for (int i = 0; i < DeliveriesSet[1].payloads.Count; i++)
            {
                numOfRareDeliveriesPossible += DeliveriesSet[1].payloads[i].DeliveryChance;
                // This copy loop stops at 100, so each rare or bonus payload adds at most 100
                // copies, while its full chance still goes into the count.
                for (int n = 0; n < 100; n++)
                {
                    if (n < DeliveriesSet[1].payloads[i].DeliveryChance)
                    {
                        RareDeliveries.Add(DeliveriesSet[1].payloads[i].deliveryItem);

                    }
                }

            }
        }


        numOfBonusRunDeliveriesPossible = 0;

        maxPayloads = DeliveriesSet[2].payloads.Count;

        if (maxPayloads > 0)
        {
            for (int i = 0; i < DeliveriesSet[2].payloads.Count; i++)
            {
                numOfBonusRunDeliveriesPossible += DeliveriesSet[2].payloads[i].DeliveryChance;
                for (int n = 0; n < 100; n++)
                {
                    if (n < DeliveriesSet[2].payloads[i].DeliveryChance)
                    {
                        BonusRunDeliveries.Add(DeliveriesSet[2].payloads[i].deliveryItem);

                    }
                }

            }
        }
		
	}
	
	/// <summary>
	/// Birds spawn at the origin. Random.Range(0, 2) on ints yields 0 or 1; a 1 mirrors the bird
	/// with an x scale of -1 and clears birdRight. The reward is generated after rewardObject is
	/// found. The button's camera is assigned before Start is re-sent, so that Start sees it.
	/// </summary>
	public void CreateBird()
	{		
		GameObject theBird = null;
		GetBirdType();       

        if (currentBirdType == birdType.commonBird || currentBirdType == birdType.bonusBird)
        {
            theBird = commonBird;
        }
		else if (currentBirdType == birdType.rareBird )
		{
			theBird = rareBird;
		}
			
		
        if (theBird != null)
        {
            birdGameobject = Instantiate(theBird, Vector3.zero, Quaternion.identity) as GameObject;

            int birdSide = Random.Range(0, 2);

            rewardObject = birdGameobject.GetComponentInChildren<DeliveryReward>();
            if (birdSide == 1)
            {
                birdGameobject.transform.localScale = new Vector3(-1, 1, 1);
                rewardObject.birdRight = false;
            }

            GenerateReward();
            GameUIButtonScaleDown btnScaleDown = birdGameobject.GetComponentInChildren<GameUIButtonScaleDown>();

            btnScaleDown.localCamera = PlayGlobal.gameCamera.GetComponent<Camera>();

            btnScaleDown.SendMessage("Start");

            birdCreationInSession = false;
            ResetBirdTimer();
        }
	}
	
	/// <summary>
	/// Restarts the countdown with a fresh random delay from the current rates.
	/// </summary>
	public void ResetBirdTimer()
	{
		birdTimer = 0f;
	    timeToSpawnNxtBird = Random.Range(minimumDeliveryRate,maximumDeliveryRate);
	}
	
	/// <summary>
	/// The integer Random.Range excludes its upper bound, so the index falls between 0 and the
	/// count minus one.
	/// </summary>
	public void GenerateReward()
	{
        int index = 0;

        if (currentBirdType == birdType.commonBird)
		{
			index = Random.Range(0,numOfCommonDeliveriesPossible);
			RewardsDeliveryData.DeliveryType thisReward = CommonDeliveries[index];
			rewardObject.SetDeliveryReward(thisReward);
		}
		else if (currentBirdType == birdType.rareBird)
		{
			index = Random.Range(0,numOfRareDeliveriesPossible);
			RewardsDeliveryData.DeliveryType thisReward = RareDeliveries[index];
			rewardObject.SetDeliveryReward(thisReward);
		}
        else if (currentBirdType == birdType.bonusBird)
        {
            index = Random.Range(0, numOfBonusRunDeliveriesPossible);
            RewardsDeliveryData.DeliveryType thisReward = BonusRunDeliveries[index];
            rewardObject.SetDeliveryReward(thisReward);
        }
        
	}
	
	/// <summary>
	/// Returns bonusBird during a bonus run and commonBird otherwise.
	/// </summary>
	public void GetBirdType()
	{

        if (PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun)
        {
            currentBirdType = birdType.bonusBird;
            return;
        }
        
		currentBirdType = birdType.commonBird;
	}
	
	public void DestroyBird()
	{
		if (birdGameobject != null)
		{
			Destroy(birdGameobject);
		}
	}

	/// <summary>
	/// Destroys the reward's whole game object, which can be separate from the bird after it
	/// leaves.
	/// </summary>
	public void DestroyDeliveryObject()
	{
		if (rewardObject != null)
		{
			Destroy(rewardObject.gameObject);
		}
	}
}
