/*
 * Tracks level rewards through two saved player counters: rewardsEarned, raised by
 * SetUnlockedLevelReward, and rewardsCollected, which SetCollectedRewards brings level with it.
 * The gap between the two marks pending rewards. CheckForEarnedRewards reports that gap, and the
 * Calculate methods add the matching list entries to a base amount, so they must run before
 * SetCollectedRewards closes the gap.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRewardsManager : MonoBehaviour
{
	public List<int> goldCoinRewards = new List<int>();
	public List<int> fishBuckRewards = new List<int>();

	[HideInInspector]
	public bool newRewardsAvailable;
	[HideInInspector]
	public bool AccessingStore;

	private void Awake()
	{
		PlayGlobal.rewardsManager = this;
	}

	public void SetUnlockedLevelReward(int pIndex)
	{
		DataPlayer player = GlobalReference.data.player;

		if (pIndex < player.rewards.Count)
		{
			// The earned count is one past the index, so index 2 gives 3 rewards earned.
			player.rewardsEarned = pIndex + 1;

			player.level1RewardAvailable |= pIndex == 0;
		}
	}

	public void CheckForCompletedLevels()
	{
		newRewardsAvailable = CheckForEarnedRewards();
	}

	public bool CheckForEarnedRewards()
	{
		return GlobalReference.data.player.rewardsEarned > GlobalReference.data.player.rewardsCollected;
	}

	public int CalculateAwardedGoldCoins(int pAmount)
	{
		return pAmount + Sum(goldCoinRewards);
	}

	public int CalculateAwardedFishBucks(int pAmount)
	{
		return pAmount + Sum(fishBuckRewards);
	}

	private int Sum(List<int> pRewards)
	{
		int amount = 0;

		// Sums the entries from rewardsCollected up to rewardsEarned minus one. For example,
		// collected 1 and earned 3 sums entries 1 and 2. Each list needs at least rewardsEarned
		// entries.
		for (int i = GlobalReference.data.player.rewardsCollected; i < GlobalReference.data.player.rewardsEarned; i++)
		{
			amount += pRewards[i];
		}

		return amount;
	}

	public void SetCollectedRewards()
	{
		GlobalReference.data.player.rewardsCollected = GlobalReference.data.player.rewardsEarned;
		GlobalReference.data.Save();
	}

	public void RemoveRewardBird()
	{
		GlobalReference.dialogs.Close("REWARD BIRD");
	}
}
