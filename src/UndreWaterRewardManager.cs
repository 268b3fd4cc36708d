/*
 * Picks and spawns underwater rewards. Awake loads one prefab per non-empty resource name and
 * builds a weighted list in which each reward appears dropChance times; setting
 * resetRewardsDropChance makes the next Update rebuild both. CreateReward draws uniformly from
 * that list, or takes the first pelt entry when a premium drop is forced, then instantiates the
 * prefab and hands the data to UnderwaterReward.Set. SetRewardMultiplier stores the tagged-fish
 * count and grants extra air.
 */
using UnityEngine;
using System.Collections.Generic;

public class UndreWaterRewardManager : MonoBehaviour 
{
	private const string PATH_REWARD_BASE 	= "Collectibles/UnderwaterRewards/";

	private enum Type { None, Coin, Pelt }

	private Type type;
	public	bool					resetRewardsDropChance;
	private GameObject				source;
	
	public List<DataRewardUnderwater> rewards = new List<DataRewardUnderwater>();
	private List<DataRewardUnderwater> weightedListOfRewards = new List<DataRewardUnderwater>();
	private Dictionary<string, GameObject> assetSources = new Dictionary<string, GameObject>();
	private int revardMultiplier = 1;

	private void Awake()
	{
		CreateWeightedRewardsArray();
	}
	
	private void Update()
	{
		ResetDropChance();
	}
	
	private void ResetDropChance()
	{
		if(resetRewardsDropChance)
		{
			resetRewardsDropChance = false;
			weightedListOfRewards.Clear();
			CreateWeightedRewardsArray();
		}
	}
    
	public void CreateReward(Vector3 xPosition, bool esurePremiumDrop = false)
	{
		DataRewardUnderwater data;

		if(!esurePremiumDrop)
			data = CreateAReward();
		else
			data = CreatePremiumReward();
		
		// Entries of type None act as a weighted chance of dropping nothing.
		if(data.type != DataRewardUnderwater.Type.None)
		{
			GameObject reward = Object.Instantiate(assetSources[data.resource], xPosition, Quaternion.identity) as GameObject; 
			UnderwaterReward underwaterReward = reward.GetComponent<UnderwaterReward>();
			underwaterReward.Set(data);
		}
	}
	
	public void SetRewardMultiplier(int xVal)
	{
		revardMultiplier = xVal; // Collecting FISHES.;
		// E.g. 3 fish with comboAirMultiplier 1.5 take 4.5 s off the elapsed dive time.
		float timeToAdd = xVal * PlayGlobal.level.balancing.comboAirMultiplier;

		PlayGlobal.underwaterGameManager.AddAirTime(timeToAdd);
	}
	
	public int GetRewrdMultiplier() 
	{
		return revardMultiplier;
	}
	
	private void CleanUp()
	{
		source = null;
		Resources.UnloadUnusedAssets();
	}

	private void CreateWeightedRewardsArray()
	{
		assetSources.Clear();
		
		for (int i = 0; i < rewards.Count; i++)
		{
			if(rewards[i].resource != "" && !assetSources.ContainsKey(rewards[i].resource)) 
			{
				assetSources.Add(rewards[i].resource, Resources.Load(PATH_REWARD_BASE + rewards[i].resource) as GameObject);
			}
			// An entry with dropChance 0 is never drawn, though its prefab is still loaded.
			for(int j = 0; j < rewards[i].dropChance; j++)
			{
				weightedListOfRewards.Add(rewards[i]);	
			}
		}
	}
	
	private DataRewardUnderwater CreatePremiumReward()
	{
		DataRewardUnderwater retVal = null;
		// Takes the first pelt in list order; returns null when no pelt has a positive dropChance.
		for (int i = 0; i < weightedListOfRewards.Count; i++)
		{
			if(weightedListOfRewards[i].type == DataRewardUnderwater.Type.Pelt)
			{
				retVal = weightedListOfRewards[i];
				break;
			}
		}
		
		return retVal;
	}
	
	/*
	 * Create A Random activeReward that gives currency and/or premium currrncy
	 */
	private DataRewardUnderwater CreateAReward()
	{
		// Needs a non-empty weighted list; Random.Range excludes Count, so every index is valid.
		int randomIndex = Random.Range(0, weightedListOfRewards.Count);
		return weightedListOfRewards[randomIndex];
	}
}
