/*
 * Drives one bonus-run tile: Set loads its data, Events_Set wires the start button, and a
 * once-per-second tick counts down the cooldown until a free play returns. Pressing start opens a
 * replay confirmation. It is free when a play is available; otherwise it is priced by how much
 * cooldown remains. Committing stamps the current time as the last play, saves it, and hands off
 * to the bonus level manager and the level to start the run. The last-play time is stored as a
 * DateTime binary value and restored in Set.
 */
using UnityEngine; 
using TMPro;
using System;

public class BonusLevel : MonoBehaviour 
{
	private const int SECONDS_IN_HR = 3600;

	public GameUIButtonScaleDown startLevelButton;
	public TextMeshPro name;
	public TextMeshPro description; 
	public TextMeshPro timeRemaining;
	private int levelIndex;
	private int runIndex;
	
	public Animator anim;
	
	private DataLevelBonus data;
	private float timer;
	private float slowUpdateTime = 0;
	
	private int timeTillFreePlay;
	private DateTime dateNow;
	private DateTime dateLast;
	
	private bool freePlayAvailable;	
	
	private int coolDownTime;
	private int timePassedSinceLastPlay;
	
	void OnDestroy()
	{
		Events_Clear();
	}
	
	void Update()
	{
		timer += Time.deltaTime;
		// The first frame runs SlowUpdate at once because slowUpdateTime starts at zero; after
		// that it runs every second. Set must run first because data is read here, and inactive
		// levels never tick.
		if(timer >= slowUpdateTime && data.active == true)
		{
			timer = 0;
			slowUpdateTime = 1f;
			SlowUpdate();
		}
	}

	public void Events_Set()
	{
		startLevelButton.__released += StartBonusLevel;
	}
	
	private void Events_Clear()
	{
		startLevelButton.__released -= StartBonusLevel;
	}
	
	private void StartBonusLevel( GameObject pCaller )
	{
		// && binds tighter than ||, so the debug unlock opens the free dialog even for an inactive
		// level.
		if(freePlayAvailable == true && data.active == true || PlayGlobal.debugManager.unlockAllCoinRuns == true) 
		{
			PlayDialogs_ReplayBonusConfirmation oDialog = PlayGlobal.dialogs.Open("REPLAY BONUS RUN") as PlayDialogs_ReplayBonusConfirmation;
			oDialog.Set(0, CommitedToPlayToReplay, EnableBtn);
		}
		else if(data.active == true) 
		{
			//create coin price for bonus level  = reuse data.replayCost
			//keys for cointype: replayCost  && coolDownTime
			float xCoolDownPercentDone = (float)timePassedSinceLastPlay / (float)coolDownTime;
			// The price falls linearly with elapsed cooldown, plus one: cost 100, cooldown 3600 s
			// and 900 s passed gives 100 - 25 + 1 = 76, truncated by the int cast below.
			float xCoinPrice = data.replayCost - (xCoolDownPercentDone * data.replayCost) + 1;
			
			PlayDialogs_ReplayBonusConfirmation oDialog = PlayGlobal.dialogs.Open("REPLAY BONUS RUN") as PlayDialogs_ReplayBonusConfirmation;
			oDialog.Set((int)xCoinPrice, CommitedToPlayToReplay, EnableBtn);
		}
		
		// Every press unsubscribes, so further presses do nothing until EnableBtn, passed to the
		// dialog, subscribes the handler again.
		startLevelButton.__released -= StartBonusLevel;
	}
	
	public void EnableBtn()
	{
		startLevelButton.__released += StartBonusLevel;
	}
	
	private void CommitedToPlayToReplay()
	{
		freePlayAvailable = false;
		dateLast = DateTime.Now;
		
		// ToBinary keeps the DateTime kind, so Set can restore it with FromBinary.
		data.lastPlayedTime = dateLast.ToBinary();
		data.freePlayAvailable = freePlayAvailable;
		GlobalReference.data.SaveLevels(true);
		
		StartBonusPlay();
	}
	
	private void StartBonusPlay()
	{
		PlayGlobal.backgroundManager.HandleBGTextures(true);
		PlayGlobal.ui.State_Transition(PlayUI.State.Main, null);
		PlayGlobal.bonusLevelManager.SetBonusLevelTime(data.bonusLevelDuration);
		PlayGlobal.ui.breathMeterMnrg.gameObject.SetActive(false);

		PlayGlobal.bonusLevelManager.bonusRewardManager.Set(data.bonusLevelDuration, data.coinDropRange);
		
		PlayGlobal.level.StartBonusRun();
		PlayGlobal.level.SetOpenMapAfterGameOver(true);

		// Set the current Bonus Level for debugging and achevment purposes.
		PlayGlobal.rewardsDeliveriesManager.enteredBonusLevelWorld = this.levelIndex + 1;
		PlayGlobal.rewardsDeliveriesManager.enteredBonusLevel = this.runIndex + 1;

		Analytics.Submit_Event_WithoutValue("PLAY", "GameStarted_BonusLevel", "Level " + (this.levelIndex + 1) + " Run " + (this.runIndex + 1));
		
		GlobalReference.dialogs.Open("GLOBAL TRANSITION");
	}

	

	//update time spent
	private void SlowUpdate()
	{
		dateNow = DateTime.Now;
		
		//only count up to last date, no need to keep going once we turn true;
		if(!freePlayAvailable) 
		{
			freePlayAvailable = AwardNewBonusRun();
		}
		else if(freePlayAvailable == true && anim.GetInteger("Locked") != 1) 
		{
			// This runs only on the first tick after the cooldown has ended; the animator's Locked
			// value of 1 keeps it from repeating.
			UpdateTimeText("PLAY!");
			anim.SetInteger("Locked", 1);
		}
	}
	
	private void UpdateTimeText(string xVal)
	{
		timeRemaining.text = xVal;
	}
	
	//store data and primitive checks
	public void Set(DataLevelBonus oData, int pLevelIndex, int pRunIndex)
	{
		data = oData;
		this.levelIndex = pLevelIndex;
		this.runIndex = pRunIndex;
		if(data.active == true || PlayGlobal.debugManager.unlockAllCoinRuns == true) 
		{			
			name.text = data.name;
			description.text = data.description;
			
			if(PlayGlobal.debugManager.unlockAllCoinRuns == true)
			{
				freePlayAvailable = true;
			}
			else
			{
				freePlayAvailable = data.freePlayAvailable;
			}
			
			// For example, a 4 hour cooldown becomes 14400 seconds.
			coolDownTime = (data.cooldownInHours * SECONDS_IN_HR);
			dateLast = DateTime.FromBinary(data.lastPlayedTime);
		}
		else
		{
			UpdateTimeText("LOCKED!");
			
			name.text = data.name;
			description.text = data.description;
		}
	}
	
	//check if enough time has passed to grant new free play
	private bool AwardNewBonusRun()
	{
		bool xAwarded = false;

		// Seconds since the stored last play. A free play returns once this reaches the cooldown;
		// otherwise the remaining time is shown.
		timePassedSinceLastPlay = (int)(dateNow - dateLast).TotalSeconds;
		
		if(timePassedSinceLastPlay >= coolDownTime)
		{
			xAwarded = true;
		}
		else
		{
			anim.SetInteger("Locked", 2);
			UpdateTimeText(ConvertSecondsToString(coolDownTime - timePassedSinceLastPlay));
		}

		return xAwarded;
	}

	private string ConvertSecondsToString(int pTimeRemaining)
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds((double)pTimeRemaining);
		// Hours come from TotalHours, so they don't wrap at a day: 90061 seconds prints 25:01:01.
		return System.String.Format("{0:D2}:{1:D2}:{2:D2}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
	}
}
