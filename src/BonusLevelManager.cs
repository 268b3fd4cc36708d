/*
 * Times a bonus run. While the level is in the BonusRun state, a one-second tick counts the
 * remaining time down on the score label and ends the run at zero. Ending banks the gathered coins
 * and premium currency into player data and saves. It also stops the run's visuals and music,
 * transitions to the map and reports analytics that include the total seconds played.
 * SetBonusLevelTime sets the duration and must be called before the run starts.
 */
using UnityEngine;

public class BonusLevelManager : MonoBehaviour 
{
	public BonusRunRewardManager bonusRewardManager;

	private float slowUpdateTimer = 0;
	private float bonusrunTime = 0f;

	[HideInInspector]
	public bool bonusRunCompleted;
	private AudioPlayer playerAudio;

	private float bunusTimeLeft = 10;

	float slowUpdateInterval = 1;

	void Awake()
	{
		PlayGlobal.bonusLevelManager = this;
	}

	// Update is called once per frame
	void Update () 
	{
		if(PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun)
		{

			slowUpdateTimer += Time.deltaTime;
			bonusrunTime += Time.deltaTime;
			if(slowUpdateTimer >= slowUpdateInterval)
			{
				// Resetting to zero rather than subtracting drops the overshoot, so each tick
				// lasts at least one interval.
				UpdateTimer();
				slowUpdateTimer = 0f;
			}
		}
	}
	
	public void SetBonusLevelTime(float xTime)
	{
		bunusTimeLeft = xTime;
		bonusrunTime = 0f;
		UpdateUI();
	}

	public float BonusLevelTimeLeft()
	{
		return bunusTimeLeft;
	}

	private void UpdateUI()
	{
		// The cast truncates: 9.5 seconds left shows as :9.
		PlayGlobal.ui.scoreLabel.text = ":" + ((int)bunusTimeLeft).ToString();
	}

	private void UpdateTimer()
	{
		bunusTimeLeft--;
		
		UpdateUI();
		if(bunusTimeLeft <= 0)
		{
			BonusRunDeath();
		}
	}

	private void StopSound() 
	{
		if (playerAudio != null) 
		{
			playerAudio.Stop();
		}
	}
	
	public void StartSound() 
	{
		// Restarts the bonus music from the top, stopping any clip still held from an earlier run.
		if(playerAudio == null) 
		{
			playerAudio = GlobalReference.audio.PlayClip("GAME THEME THREE", "MUSIC");
		}
		else 
		{
			playerAudio.Stop();
			playerAudio = null;
			playerAudio = GlobalReference.audio.PlayClip("GAME THEME THREE", "MUSIC");
		}
		
		PlayGlobal.currencyAndDistances.SetValues();
		
		GlobalReference.data.player.lastDistanceRun = 0;
	}
	
	public void BonusRunDeath()
	{
		bonusRunCompleted = true;
		
		// Leaving BonusRun first stops Update from ticking the timer again.
		PlayGlobal.level.currentGameState = PlayLevel.GameState.Idle;
		
		PlayGlobal.ui.coinCurrency.runCount = false;
		PlayGlobal.ui.premiumCurrency.runCount = false;
		// The run's takings are added to the persistent totals before the save below.
		GlobalReference.data.player.coins += PlayGlobal.level.coinsGathered;
		GlobalReference.data.player.premiumCurrency += PlayGlobal.level.premiumGathered;

		PlayGlobal.backgroundManager.HandleBGTextures (false);
		PlayGlobal.ui.breathMeterMnrg.gameObject.SetActive(true);
		
		GlobalReference.data.Save();
		
		// Kill off the rewards in the air.
		bonusRewardManager.KillAll();

		// stop behind airplanes
		PlayGlobal.logMananger.animator.ResetTrigger("Start");
		PlayGlobal.logMananger.animator.SetTrigger("Stop");

		PlayGlobal.backgroundManager.StopPanning();
		
		PlayGlobal.ui.GetComponent<Animation>().Play("UI Main Out");
		
		PlayGlobal.rewardsDeliveriesManager.SetNormalGameplayRewardParameters();
		
		GlobalDialogs_Transition oTrans = GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition;
		oTrans.Set("MAP", string.Empty, false, false);
		PlayGlobal.characterManager.character.ResetCharacter();
		StopSound();
		GlobalReference.audio.PlayMainTheme();
		
		Analytics.Submit_Event_WithoutValue("PLAY", "GameComplete_BonusLevel", PlayGlobal.rewardsDeliveriesManager.enteredBonusLevelWorld.ToString() + " - " + PlayGlobal.rewardsDeliveriesManager.enteredBonusLevel.ToString());
		// bonusrunTime is truncated to whole seconds for the report.
		Analytics.Submit_Event_WithValue("PLAY", "GameSecondsPlayed_BonusLevel", (int)bonusrunTime, PlayGlobal.rewardsDeliveriesManager.enteredBonusLevelWorld.ToString() + " - " + PlayGlobal.rewardsDeliveriesManager.enteredBonusLevel.ToString());
		
		PlayGlobal.rewardsDeliveriesManager.DestroyDeliveryObject();
	}
}
