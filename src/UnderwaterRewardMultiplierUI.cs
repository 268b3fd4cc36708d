/*
 * When the reward manager's multiplier is above 1, shows it as "<n>X MULTIPLIER!!!" (3 gives "3X
 * MULTIPLIER!!!") and plays the animation. Otherwise the label stays as it was.
 */
using UnityEngine;
using TMPro;
public class UnderwaterRewardMultiplierUI : MonoBehaviour {
	
	public TextMeshPro label;
	
	public void ShowRewardMultiplier()
	{
		if(PlayGlobal.underwaterGameManager.rewardmanager.GetRewrdMultiplier() > 1)
		{
			string labelDisplay = PlayGlobal.underwaterGameManager.rewardmanager.GetRewrdMultiplier().ToString()+"X MULTIPLIER!!!";
			label.text = labelDisplay;
			GetComponent<Animation>().Play();
		}
	}
	
}
