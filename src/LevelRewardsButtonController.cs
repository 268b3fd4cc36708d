/*
 * Shows a reward slot as locked, collectable or collected from the player's earned and collected
 * counts. InstantiateRewardsObject must run before SetState, which toggles the button it creates.
 */
using UnityEngine;

public class LevelRewardsButtonController : MonoBehaviour
{
	public GameObject rewardSource;
	public GameObject locked;
	public GameObject collected;

	[HideInInspector]
	public int rewardIndex;

	private RewardButton reward;

	public void InstantiateRewardsObject()
	{
		if (reward == null)
		{
			reward = Instantiate(rewardSource).GetComponent<RewardButton>();
			reward.transform.parent = transform;
			reward.transform.localPosition = Vector3.zero;
			reward.buttonController = this;
		}
	}

	public void SetState(int pIndex)
	{
		DataPlayer player = GlobalReference.data.player;

		rewardIndex = pIndex;

		// With 3 earned and 1 collected, index 0 shows collected, 1 and 2 the button, and 3 and up
		// locked.
		locked.SetActive(pIndex >= player.rewardsEarned);
		reward.gameObject.SetActive(pIndex < player.rewardsEarned && pIndex >= player.rewardsCollected);
		collected.SetActive(pIndex < player.rewardsCollected);
	}
}
