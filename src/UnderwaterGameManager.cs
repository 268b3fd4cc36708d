/*
 * Runs the timed part of a dive. Each frame, while the level is in the UnderWater state and the
 * local state is Standard, it advances a dive timer against airTime, updates the breath meter,
 * plays or stops a low-air warning and may spawn the Meglamouth once at a pre-rolled time. When
 * the timer reaches airTime it switches the level to OutOfAir, destroys the leftover fish and
 * sends analytics. It registers itself in PlayGlobal on Awake, which is how the reward, input and
 * transition managers reach it. SetAirTime zeroes both timers, so a dive starts fresh, and
 * SpawnMeglamouthHandler decides whether this dive gets a Meglamouth.
 */
using UnityEngine;

public class UnderwaterGameManager : MonoBehaviour 
{
	public enum UnderWaterGameState
	{
		Standard,
		MiniGameTransitionIn,
		MiniGame,
		MiniGameTransitionOut
	}
	
	// Balance
	//
	private float airTime = 15f; // 15 seconds
	/// <summary>
	/// Seconds the character keeps being eased into the underwater pose after resetPosition is set.
	/// </summary>
	private float	resetPositionTimerThreshold = 2;

	public UnderWaterGameState underWaterGameState;
	
	// Components
	//
	public UnderwaterInputManager 			inputManager;
	public UnderwaterObstacleManager 		obstacleManager;
	public UndreWaterRewardManager			rewardmanager;
	public UnderwaterTransitionManager 		transitionManager;
	
	// Assets 
	//
	public GameObject water;
	private float underWaterGameTimer;
	
	// Audio 
	//
	private AudioPlayer underwaterWarning;
	private float currentAnimationSpeed;
	
	[HideInInspector] public bool resetPosition;
	
	// Timer 
	//
	private float diveTimer;
	private float resetPositionTimer;
	
	// Spawn Meglamouth
	//
	private bool canSpawnMeglaMouth;
	private float meglaMouthSpawnTime; // How soon to spawn after dive begins
	
	private void Awake()
	{
		PlayGlobal.underwaterGameManager = this;
		
		water.SetActive(false);
	}
	
	private void Update()
	{
		if(resetPosition)
		{
			// The animator speed is read back every frame, so SetUnderwaterTransforms moves it a
			// further 10% toward 0.5 each time, e.g. 1.0, then 0.95, then 0.905.
			currentAnimationSpeed = PlayGlobal.characterManager.character.animator.speed;
			SetUnderwaterTransforms();
			resetPositionTimer += Time.deltaTime;
			if(resetPositionTimer >= resetPositionTimerThreshold)
			{
				resetPositionTimer = 0;
				resetPosition = false;
			}
		}
		
		// Check for Underwater Game State 
		//
		if(PlayGlobal.level.currentGameState == PlayLevel.GameState.UnderWater && underWaterGameState == UnderWaterGameState.Standard)
		{
			diveTimer += Time.deltaTime;
			underWaterGameTimer += Time.deltaTime;
			
			if(diveTimer >= airTime)
			{
				// Leaving the UnderWater state stops this whole block, so the timer and warning
				// logic freeze until the state returns.
				PlayGlobal.level.currentGameState = PlayLevel.GameState.OutOfAir;
				obstacleManager.KillAllLefOvers();
				
				// Zeroed here so the next dive starts with a full tank.
				diveTimer = 0;
				
				SendUnderWaterDiveAnalytics();
			}
			else
			{
				PlayGlobal.ui.breathMeterMnrg.SetBreathMeter(GetAirTimeRatio());
			}
			
			// Play audio when On Z Seconds read out
			//
			if(GetAirTimeRatio() <= 15)
			{
				// Reached when remaining air is at most 15 percent; with airTime 15 that is
				// diveTimer of 12.75 s or more. The clip is restarted whenever it is not playing,
				// so it repeats until air rises back above 15 percent.
				if(underwaterWarning != null)
				{
					if(!underwaterWarning.playing)
					{
						PlayDiveWarningSFX();
					}
				}
				else
				{
					PlayDiveWarningSFX();
				}
			}
			else if(underwaterWarning != null && underwaterWarning.playing)
			{
				// Reached after AddAirTime lifts the ratio back above 15 percent while the warning
				// is still sounding.
				StopDiveWarningSFX();
			}
			
			// Spawn Meglamouth 
			//
			if(canSpawnMeglaMouth && diveTimer >= meglaMouthSpawnTime)
			{
				// Cleared before spawning so the Meglamouth appears at most once per successful
				// roll.
				canSpawnMeglaMouth = false;
				obstacleManager.SpawnMeglamouth();
			}
		}
	}

	public void SpawnMeglamouthHandler()
	{
		// Integer Random.Range excludes its maximum, so the roll is 0 to 99.
		int randomRoll = Random.Range (0, 100);
		
		int probability = PlayGlobal.level.balancing.meglamuthSpawnChance;
		
		// The chance acts as a percent: with 30, rolls 0 to 29 pass, 30 of 100 outcomes.
		if(probability > randomRoll)
		{
			canSpawnMeglaMouth = true;
			
			float min = PlayGlobal.level.balancing.meglamuthSpawnTime.min;
			float max = PlayGlobal.level.balancing.meglamuthSpawnTime.max;
			
			// Limits for balance
			//
			if(min <= 0.1f)	
				min = 0.1f;
			if (max >= 0.55f)
				max = 0.55f;
			
			// The window is a fraction of airTime, with min raised to at least 0.1 and max lowered
			// to at most 0.55; with airTime 15 the spawn falls between 1.5 s and 8.25 s into the
			// dive.
			meglaMouthSpawnTime = Random.Range (min * airTime, max * airTime);
		}
		else
		{
			// Set explicitly so a success from an earlier dive does not carry over.
			canSpawnMeglaMouth = false;
		}
	}
	
	/// <summary>
	/// Each call moves the pivot rotation and local position 10% toward z 180 and the origin, and
	/// slows the character animator toward 0.5 while the log animator's Speed parameter gets half
	/// that value.
	/// </summary>
	private void SetUnderwaterTransforms()
	{
		if(PlayGlobal.characterManager.character.pivotTransfrom.localRotation.eulerAngles.z != 180) PlayGlobal.characterManager.character.pivotTransfrom.localRotation = Quaternion.Lerp(PlayGlobal.characterManager.character.pivot.transform.localRotation, Quaternion.Euler(new Vector3(0,0,180)),0.1f);
		if(PlayGlobal.characterManager.character.pivotTransfrom.localPosition.x != 0 || PlayGlobal.characterManager.character.pivotTransfrom.localPosition.y != 0) PlayGlobal.characterManager.character.pivotTransfrom.localPosition = Vector3.Lerp(PlayGlobal.characterManager.character.pivotTransfrom.localPosition, Vector3.zero ,0.1f);
		if(currentAnimationSpeed > 0.5f)
		{
			currentAnimationSpeed = Mathf.Lerp(currentAnimationSpeed, 0.5f, 0.1f);
			PlayGlobal.characterManager.character.animator.speed = currentAnimationSpeed;	
			PlayGlobal.logMananger.log.GetComponent<Animator>().SetFloat("Speed", currentAnimationSpeed/2);
		}
	}
	
	public void SendUnderWaterDiveAnalytics()
	{
		// DIVETIME 
		//
		Analytics.Submit_Event_WithValue("PLAY", "Under WaterGame Time", (int)underWaterGameTimer, GlobalReference.abilitiesManager.airTankBreathIncrease.ToString());
		
		// DIVETIME 
		//
		Analytics.Submit_Event_WithValue("PLAY", "UnderwaterExited_0", System.Convert.ToInt16(airTime),  Analytics.dive_Count.ToString());

		// Track Economy 
		//
		int hardWon = GlobalReference.data.player.premiumCurrency - Analytics.Starting_UnderWater_Coin_Count;
		Analytics.Submit_Event_WithValue("ECONOMY", "Source_Hard", hardWon, "awardHardCurrency");
	}
	
	//
	// Audio 
	//
	private void PlayDiveWarningSFX()
	{
		// The returned player is kept so Update can test whether the warning is still playing.
		underwaterWarning = GlobalReference.audio.PlayClip("UNDERWATER DIVE FIVE SECOND WARNING", "SFX");
	}
	
	public void StopDiveWarningSFX()
	{
		underwaterWarning.Stop();
	}

	// Tutorial Status
	//
	private bool IsTutorialCompleted()
	{
		return GlobalReference.data.player.underwaterTutorialComplete;
	}

	public void SetAirTime(float pTimeSeconds)
	{
		// Zeroing both timers here means every dive, and its analytics time, restart from zero.
		airTime = pTimeSeconds;
		underWaterGameTimer = diveTimer = 0;
	}

	public void AddAirTime(float pTimeToAddInSeconds)
	{
		// Extra air is granted by reducing elapsed dive time; e.g. diveTimer 10 minus 4 gives 6.
		diveTimer -= pTimeToAddInSeconds;

		// Clamped at zero so the breath meter never goes above full.
		if(diveTimer < 0)
		{
			diveTimer = 0;
		}
	}

	
	// Returns ratio from 0 to Full value
	//
	private float GetAirTimeRatio()
	{
		// Percent of air left: 100 at the start, 0 at airTime; 6 s into a 15 s dive gives 60.
		return 100f - diveTimer/airTime * 100f;
	}
	
	// Convert float Remaining Air Time to String and return it
	//
	public string GetRemainingAirTime()
	{
		// The cast truncates, so 15 minus 6.7 shows as "8".
		return ((int) (airTime - diveTimer)).ToString();
	}
}
