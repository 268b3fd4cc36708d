/*
 * Runs one play session of a log-balancing runner as a per-frame state machine. Update and
 * FixedUpdate branch on currentGameState: continuous states (Playing, BonusRun, UnderWater) do
 * work every frame, while one-shot states (SaveState, DiveUnder, OutOfAir, GameOver) do their work
 * once and hand control to Idle, a delayed callback or a dialog. In Playing and BonusRun, player
 * input, gravity and the external minnowForce add up to a balance value from GetAllForcesDelta.
 * That value drives character tilt, animation and log speed, and it ends the run once it passes
 * ±1. StartGame or StartBonusRun begins a run, SavePlayer resumes one, and GameOver banks
 * currency, sends analytics and saves before ResetGame returns everything to Idle.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 618

public class PlayLevel : MonoBehaviour
{
    #region ENUMS

    /// <summary>
    /// States dispatched by Update and FixedUpdate. Paused has no branch in either, so while it is
    /// set no gameplay code runs until Event_Paused restores previousGameState.
    /// </summary>
    public enum GameState
    {
        Idle,
        Playing,
        GameOver,
        SaveState,
        DiveUnder,
        UnderWater,
        OutOfAir,
        BonusRun,
        UnderwaterTutorial,
		Paused,
    }

    /// <summary>
    /// Read each frame by HandleUserInput. SwipeDown and None add no force, and a change of value
    /// restarts the charge timer.
    /// </summary>
    public enum PlayerInput
    {
        None,
        Left,
        Right,
        SwipeUp,
		SwipeDown,
    }

    #endregion

    /// <summary>
    /// Shared by distance scoring and breath filling, so both advance at this many units per second
    /// before the distance multiplier is applied.
    /// </summary>
    public static int SCOREMULTIPLIER = 2;
    private const float DEFAULT_ROTATION_EULAR = 180f;

    public DataGameBalancing balancing;

    [HideInInspector]
    public bool firstLoad = true;

    public List<string> ambientEnvironmentTracks;

    public float playerForceMax;
    public float palyerForceChargeTime;
    public float playerForceCooldownTime;
    public float gravityMax;
    public float failAngle;

    /// <summary>
    /// Breath units needed for a full meter. It is chosen from the balancing data by whether the
    /// underwater tutorial is complete.
    /// </summary>
    private float fillBreathMeterDistance;
    /// <summary>
    /// Accumulates only while Playing after the first tutorial phase. It is zeroed on dive and on
    /// reset.
    /// </summary>
    private float currentBreath;

    [HideInInspector] public GameState currentGameState;
    [HideInInspector] public GameState previousGameState;
    [HideInInspector] public PlayerInput playerInput;

    public Animator backgroundLoader;

    [HideInInspector]
    public string meansOFDeath = string.Empty;

    [HideInInspector]
    public float currentPlayerForce;
    private float playerPressTime;
    /// <summary>
    /// Time spent decaying force with no input. Any left or right press zeroes it.
    /// </summary>
    private float decrementTime;
    private float currentGravity;
    [HideInInspector]
    public float minnowForce;
    private PlayerInput prevPlayerInput;
    [HideInInspector]
    public float distance;

    private int currentBackground;
    [HideInInspector]
    public int gameSessionsPlayed;
    [HideInInspector]
    public float gameStartTime;

    private AudioPlayer[] themeAudioPlayers;
    private AudioPlayer ambientAudioTrack;

    [HideInInspector]
    public bool saveVideo;
    private bool saved;

    private int currentDificultyLevel;
    private bool openMapAfterGameOver;

	[HideInInspector]
	public float gameStartRunOffTimer;
	public float gameStartRunOffTime = 10f;

	[HideInInspector]
	public int diveCount;
	[HideInInspector]
	public int savedSpendingCoinsCount;

	[Header("Currency Gathered per run")]
	[HideInInspector]
	public float coinsGathered;
	[HideInInspector]
	public int premiumGathered;

	/// <summary>
	/// Handle for the pending delayed dialog or map callback after a fall. Pausing toggles it, and
	/// a new run or reset cancels it.
	/// </summary>
	private Global.WaitItem waitHandleGameOver;
	
	// =========================================================================
	//  AWAKE / START / UPDATE
	// =========================================================================

	private void Awake()
	{
		// Registers this instance globally so other managers can reach the level through
		// PlayGlobal.level.
		PlayGlobal.level = this;
	}

	private void Start()
	{		
		Events_Set();
		
		submitAPPLaunchAnalytic();

		if (PlayerPrefs.HasKey ("CHARACTER SELECT"))
		{
			FirstLoadCharacter();
		}

		// This is replaced a few lines later by SetBreathMeterDistance, which picks the
		// pre-tutorial distance when needed.
		fillBreathMeterDistance = balancing.breathDistance;


		// Slot 0 holds the difficulty soundtrack that UpdateSoundAndVisuals swaps. StopMusic stops
		// both slots.
		themeAudioPlayers = new AudioPlayer[2];

		SetBreathMeterDistance();

		gameStartRunOffTimer = 0;
	}
	
	private void Update()
	{
		if (currentGameState == GameState.Playing)
		{
			gameStartRunOffTimer += Time.deltaTime;

			SetScore();
			
			// While the character is shocked, input is ignored but rotation, animation and the
			// fall check still run.
			if (!PlayGlobal.characterManager.character.GetShockedState() )
			{
				HandleUserInput();
			}
			
			HandlePlayerRotation();
			HandleCharacterAnimationSpeed();
			CheckNormalizedBalanceNumber();
			
			// Breath only fills once the first tutorial phase is done, so the tutorial run never
			// triggers a dive from here.
			if (PlayGlobal.tutorialManager.completedFirstPhase)
			{
				UpdateBreath();
			}
		}
		else if (currentGameState == GameState.SaveState)
		{
			// SaveState runs once: it stops the world, schedules a dialog and drops to Idle in the
			// same frame, so this branch is not repeated.
			PlayGlobal.logMananger.animator.ResetTrigger("Start");
			PlayGlobal.logMananger.animator.SetTrigger("Stop");

			PlayGlobal.backgroundManager.StopPanning();
			
			PlayGlobal.characterManager.DestroyAllAttachedFish();

			//Player has already died before this is their 2+ death
			if (GlobalReference.data.player.deathCount >= 1)
			{
				PlayGlobal.characterManager.character.DeactivateBoosters();
			
				if (PlayGlobal.tutorialManager.completedFirstPhase)
				{
					waitHandleGameOver = Global.instance.Wait(0.5f, OpenSaveDialog);

					currentGameState = GameState.Idle;
				}
				else
				{
					waitHandleGameOver = Global.instance.Wait(0.5f, OpenFailedTutorialDialog);
					
					currentGameState = GameState.Idle;
				}
			}
			//This is their first death
			else
			{
				if (PlayGlobal.tutorialManager.completedFirstPhase)
				{
					currentGameState = GameState.Idle;

                    waitHandleGameOver = Global.instance.Wait(2.5f, DelayedMapAfterFirstDeath);
				}
				else
				{
					waitHandleGameOver = Global.instance.Wait(2.5f, OpenFailedTutorialDialog);
					
					currentGameState = GameState.Idle;
				}
			}
		}
		else if (currentGameState == GameState.GameOver)
		{
			GameOver();
		}
		else if (currentGameState == GameState.DiveUnder)
		{
			PlayGlobal.underwaterGameManager.transitionManager.StartDiveTransition();

			// Dives are counted only after the underwater tutorial is complete.
			diveCount = GlobalReference.data.player.underwaterTutorialComplete == true ? diveCount + 1 : diveCount;

			SetUnderwaterValues();

			PlayGlobal.collectiblesManager.RemoveAboveWaterCollectibles();
			
			PlayGlobal.obstacleManager.DestroyAllObstacles();
			PlayGlobal.meglamouthManager.DestroyAll();
			
			// Empties the breath so the meter starts from zero when the run returns to the log.
			currentBreath = 0;
			
			currentGameState = GameState.Idle;
		}
		else if (currentGameState == GameState.UnderWater)
		{
			SetScoreUnderwater();
		}
		else if (currentGameState == GameState.UnderwaterTutorial)
		{
			GlobalReference.dialogs.Open("UNDERWATER_TUTORIAL");
		}
		else if (currentGameState == GameState.OutOfAir)
		{
			PlayGlobal.tutorialManager.WasTutorialCompleted();
			
			PlayGlobal.underwaterGameManager.transitionManager.StartBackToLogTransition();

			currentGameState = GameState.Idle;
		}
		else if (currentGameState == GameState.BonusRun)
		{
			// Unlike Playing, the bonus run neither checks the shocked state nor scores distance
			// or breath.
			HandleUserInput();
			HandlePlayerRotation();
			HandleCharacterAnimationSpeed();
			CheckNormalizedBalanceNumber();
		}
	}
	
	private void FixedUpdate()
	{
		// Gravity is applied on the physics step, while input and rotation are applied per frame.
		// Both feed the same balance sum.
		if (currentGameState == GameState.Playing)
		{
			if (!PlayGlobal.characterManager.character.GetShockedState() )
			{
				HandleGravity();
			}
		}
		else if (currentGameState == GameState.BonusRun)
		{
			HandleGravity();
		}
	}

    private void DelayedMapAfterFirstDeath()
    {
        // Entering GameOver makes the next Update call GameOver(), which banks the run and opens
        // the map.
        currentGameState = GameState.GameOver;
    }
	
	// =========================================================================
	//  PUBLIC
	// =========================================================================

	public void StartGame()
	{
        PlayGlobal.backgroundManager.transititonStarted = false;
		
		// Cancels any delayed dialog left over from a previous fall, so it cannot open during the
		// new run.
		ClearGameOverWait();
		
		Analytics.ResetAreaTimer();
		
		diveCount = 0;
		
		coinsGathered = 0;
		premiumGathered = 0;
		PlayGlobal.ui.coinCurrency.runCount = true;		
		PlayGlobal.ui.premiumCurrency.runCount = true;		
		// false is passed through to the currency UI update listeners. Both counters were just
		// zeroed with run counting switched on.
		EventManager.Get("UI UPDATE CURRENCY").Call(false);
		
		//Play aminbient env track
		PlayAmbientEnvironmentTrack();
		
		gameStartRunOffTimer = 0;
		
		//Set breath meter distance
		SetBreathMeterDistance();

        PlayGlobal.overlayManager.ShowOverlay(true);
		PlayGlobal.currencyAndDistances.SetValues();
		PlayGlobal.tutorialManager.WasTutorialCompleted();
		
		//Begin rewards delivery from server
		PlayGlobal.rewardsDeliveriesManager.BeginRewardsDeliveries();
		
		gameSessionsPlayed++;
		
		//record time from game start for analytics
		gameStartTime = Time.time;

		Analytics.Submit_Event_WithoutValue("PLAY", "CharacterSelected", PlayGlobal.characterManager.character.type.ToString());
		Analytics.Submit_Event_WithoutValue("PLAY", "GameStarted", gameSessionsPlayed.ToString());
		
		//Set character
		PlayGlobal.characterManager.character.animator.speed = 1f;
		
		//Start background pan
		PlayGlobal.backgroundManager.StartPanning();
		
		//Music
		GlobalReference.audio.StopMainTheme();
		
		//Start playing
		currentGameState = GameState.Playing;
		
		//start recording video
		Everyplay.StartRecording();
		
		//Start log rotation
		PlayGlobal.logMananger.StartRotation();
		
		//Start background pane
		PlayGlobal.backgroundManager.StartPanning();
		
		// firstTime forces the soundtrack and background setup even when the difficulty level is
		// already 0.
		UpdateSoundAndVisuals(0, true);

		PlayGlobal.GameNotificationManager.SetGlobalDistanceStart();

		if(PlayGlobal.debugManager.debugIsOn)
		{
			PlayGlobal.debugManager.SetDebugSettings();
		}
	}

	public void StartBonusRun()
	{
		// Bonus runs skip the ambient track, breath, analytics and distance setup that StartGame
		// does. They only reset run currency and restart motion.
		ClearGameOverWait();

		SetCharacterJumpIntro();
		
		currentGameState = GameState.BonusRun;

		coinsGathered = 0;
		premiumGathered = 0;
		PlayGlobal.ui.coinCurrency.runCount = true;		
		PlayGlobal.ui.premiumCurrency.runCount = true;		
		EventManager.Get("UI UPDATE CURRENCY").Call(false);


		GlobalReference.audio.StopMainTheme();
		PlayGlobal.rewardsDeliveriesManager.BeginRewardsDeliveries();
		
		//Set character
		PlayGlobal.characterManager.character.animator.speed = 1f;
		
		//Start background pan
		PlayGlobal.backgroundManager.StartPanning();
		
		PlayGlobal.logMananger.StartRotation();

		Everyplay.StartRecording();
	}
		
	// =========================================================================
	//  PRIVATE
	// =========================================================================

	private void OpenSaveDialog()
	{
		PlayGlobal.dialogs.Open("SAVE ME");
	}
	
	private void OpenFailedTutorialDialog()
	{
		PlayGlobal.obstacleManager.DestroyAllObstacles();

		PlayGlobal.dialogs.Open("TUTORIAL GAME OVER");
	}

	private void FirstLoadCharacter()
	{
		// Deferred by 1 second before loading the saved character, and only if the first tutorial
		// phase is complete.
		Global.instance.Wait(1f, () =>
		{
			if (PlayGlobal.tutorialManager.completedFirstPhase)
			{
				PlayGlobal.characterManager.LoadFromSave();
			}
		});
	}

	// = AMBIENT TRACK ==================================================

	private void PlayAmbientEnvironmentTrack()
	{
		int currentLevelIndex = GlobalReference.levelManager.GetCurrentLevelIndex();
		
		// Out-of-range level indices are clamped to the last or first track with a warning. For
		// example, index 5 with three tracks plays track 2.
		if(currentLevelIndex < 0 || currentLevelIndex > ambientEnvironmentTracks.Count -1)
		{
			currentLevelIndex = Mathf.Clamp(currentLevelIndex, 0, ambientEnvironmentTracks.Count -1);
			Debug.LogWarning("Level ambient track had to be clamped to "+ currentLevelIndex + ". Please check ambient list");
		}
		
		ambientAudioTrack = GlobalReference.audio.PlayClip(ambientEnvironmentTracks[currentLevelIndex], "AMBIENT");
	}
	
	private void StopAmbientEnvironmentTrack()
	{
		ambientAudioTrack.Stop();
	}

	// = GAME LOGIC ==================================================


	private Vector3 _vector3_temp = new Vector3 ();
    private void HandleUserInput()
    {
        // Switching direction, or releasing, restarts the charge, so each new press ramps from the
        // current force toward the new target.
        if (InputChanged())
            playerPressTime = 0;

        switch (playerInput)
        {
            case PlayerInput.None:
                // With no input, force eases back toward 0. Progress is decrementTime/5, and it
                // only runs until decrementTime reaches the cooldown time.
                if (decrementTime < playerForceCooldownTime && Mathf.Abs(currentPlayerForce) > 0)
                {
                    decrementTime += Time.deltaTime;
                    currentPlayerForce = TweenHelper.Ease_Linear(currentPlayerForce, 0f, decrementTime/5);
                }
                break;
            case PlayerInput.Left:
                decrementTime = 0;

                // Charging stops once force reaches the maximum or the press lasts the charge
                // time. The ease progress is pressTime/chargeTime, going from 0 to 1.
                if (currentPlayerForce > -playerForceMax && playerPressTime < palyerForceChargeTime)
                {
                    playerPressTime += Time.deltaTime;
                    currentPlayerForce = TweenHelper.Ease_Exponential_In(currentPlayerForce, -playerForceMax, playerPressTime / palyerForceChargeTime);
                }
				break;
            case PlayerInput.Right:
            {
                decrementTime = 0;

					if (currentPlayerForce < playerForceMax && playerPressTime < palyerForceChargeTime)
					{
						playerPressTime += Time.deltaTime;
						currentPlayerForce = TweenHelper.Ease_Exponential_In(currentPlayerForce, playerForceMax, playerPressTime / palyerForceChargeTime);
					}
				} 
				break;
            case PlayerInput.SwipeUp:
                PlayGlobal.characterManager.character.Jump();
                break;
        }
        
        prevPlayerInput = playerInput;
    }
	
    /// <summary>
    /// Tilts and shifts the character from the balance value, reusing one Vector3 for both targets.
    /// For example, delta 0.5 with failAngle 60 targets z = 180 − 30 = 150°, x = 70 and y = −20.
    /// Rotation moves halfway there each frame and position 10 % of the way.
    /// </summary>
    private void HandlePlayerRotation()
    {
		float delta = GetAllForcesDelta();
        float zValue = DEFAULT_ROTATION_EULAR - delta * failAngle;

		_vector3_temp.x = 0f;
		_vector3_temp.y = 0f;
		_vector3_temp.z = zValue;
		PlayGlobal.characterManager.character.pivotTransfrom.localRotation = Quaternion.Lerp(PlayGlobal.characterManager.character.pivotTransfrom.localRotation, Quaternion.Euler(_vector3_temp), 0.5f);

		_vector3_temp.x = delta * 140f;
		_vector3_temp.y = Mathf.Abs(delta) * -40;
		_vector3_temp.z = PlayGlobal.characterManager.character.pivotTransfrom.localPosition.z;
		PlayGlobal.characterManager.character.pivotTransfrom.localPosition = Vector3.Lerp
            (PlayGlobal.characterManager.character.pivotTransfrom.localPosition, _vector3_temp, 0.1f);
    }

    private void HandleCharacterAnimationSpeed()
    {
		// A slimed log doubles the run animation speed. Otherwise speed is 1 + |delta|/2, so delta
		// 0.6 gives 1.3, multiplied further in the bonus run. Non-running states use speed 1.
		if(PlayGlobal.characterManager.character.animator.GetCurrentAnimatorStateInfo(0).nameHash == PlayGlobal.characterManager.character.running && PlayGlobal.obstacleManager.logSlimed)
        {
			PlayGlobal.characterManager.character.animator.speed = 2f;
        }
		else if(PlayGlobal.characterManager.character.animator.GetCurrentAnimatorStateInfo(0).nameHash == PlayGlobal.characterManager.character.running)
        {
			if (currentGameState == GameState.Playing)
            PlayGlobal.characterManager.character.animator.speed = (Mathf.Abs(GetAllForcesDelta()/2f) + 1);
			else
				PlayGlobal.characterManager.character.animator.speed = (Mathf.Abs(GetAllForcesDelta()/2f) + 1) * balancing.bonusLevelSpeedMultiplier;
        }
        else
        {
			PlayGlobal.characterManager.character.animator.speed = 1f;
        }

		// The log animator's speed is refreshed here, so it follows the same per-frame balance
		// value.
		UpdateLog();
    }
	
    /// <summary>
    /// Turns the current tilt back into gravity, creating a feedback loop with
    /// HandlePlayerRotation. For example, z = 150° with failAngle 60 gives (180−150)/60 = 0.5 and
    /// gravity +0.5·gravityMax. At z = 190° it gives about −0.167·gravityMax.
    /// </summary>
    private void HandleGravity()
    {
        float gravityPercentage = 0;

		if(PlayGlobal.characterManager.character.pivotTransfrom.localRotation.eulerAngles.z >= DEFAULT_ROTATION_EULAR)
        {
			float fakeRotation = PlayGlobal.characterManager.character.pivotTransfrom.localRotation.eulerAngles.z - DEFAULT_ROTATION_EULAR + 0.01f;

            gravityPercentage = fakeRotation / failAngle;
            
            // Percentages outside 0..1 give no gravity. This covers euler angles that wrap near
            // 0/360 or exceed failAngle.
            if (gravityPercentage > 1 || gravityPercentage < 0)
            {
                gravityPercentage = 0;
            }

            // Gravity is only overwritten while its magnitude is below gravityMax, so once it
            // reaches the cap it stays there until reset.
            if (Mathf.Abs(currentGravity) < gravityMax)
                currentGravity = -gravityPercentage * gravityMax;
        }
		else if (PlayGlobal.characterManager.character.pivotTransfrom.localRotation.eulerAngles.z < DEFAULT_ROTATION_EULAR)
        {
			float fakeRotation = DEFAULT_ROTATION_EULAR - PlayGlobal.characterManager.character.pivotTransfrom.localRotation.eulerAngles.z;

            gravityPercentage = fakeRotation / failAngle;

            if (gravityPercentage > 1 || gravityPercentage < 0)
            {
                gravityPercentage = 0;
            }

            if (Mathf.Abs(currentGravity) < gravityMax)
                currentGravity = gravityPercentage * gravityMax;
        }
    }

    //helper methods

    private bool InputChanged()
    {
        bool changed = false;
        if (prevPlayerInput != playerInput)
        {
            changed = true;
        }

        return changed;
    }

    private bool GetRandomBool()
    {
        bool randomBool = false;
        float randomChance = UnityEngine.Random.Range(0f, 1f);

        if(randomChance < 0.5f)
        {
            randomBool = true;
        }

        return randomBool;
    }

    private float GetAllForcesDelta()
    {
        // Normalized balance: player force in −1..1 plus gravity plus minnow force. For example,
        // full left force −1 plus gravity −0.2 gives −1.2, which is a fall.
        return currentPlayerForce / playerForceMax + currentGravity + minnowForce;
    }
	
	private void VideoUploaded(int videoID)
	{
		Analytics.Submit_Event_LifeTime_Value("SHARE", "VideoShared_", string.Empty, "VideoShared", 0, false);
	}

    public void SavePlayer(bool pSaved)
    {
        PlayGlobal.backgroundManager.transititonStarted = false;

		PlayGlobal.obstacleManager.DestroyAllObstacles();
		
		// A save clears all forces and input and restarts the log and background. Playing resumes
		// only when the Jump_Intro_Finished event reaches Event_Check_Saved, which checks the
		// saved flag.
		if (pSaved)
        {
			gameStartRunOffTimer = 0;
			
			saved = true;

			//Set character
			if (PlayGlobal.characterManager != null)
			{
				PlayGlobal.characterManager.character.animator.speed = 1f;
			}

			currentPlayerForce = 0;
			playerPressTime = 0;
			decrementTime = 0;
			currentGravity = 0;
			playerInput = PlayerInput.None;
						
			// Boosters are reactivated 0.6 s after the save, through a name-based Invoke of
			// JumpIntroFinished.
			Invoke("JumpIntroFinished", 0.6f);

			PlayGlobal.logMananger.StartRotation();
			PlayGlobal.backgroundManager.StartPanning();
			// Difficulty and the soundtrack go back to level 0 after a save.
			PlayGlobal.obstacleManager.ResetDifficulty();

			UpdateSoundAndVisuals(0);

			Analytics.savesUsedThisRun++;
			Analytics.Submit_Event_WithValue("PLAY", "GameResumed", Analytics.savesUsedThisRun, Analytics.savesUsedThisRun.ToString());
			
			//Set the intro of the character (Happens before the swap to playing state)
			SetCharacterJumpIntro();
        }
        else
        {
            currentGameState = GameState.GameOver;
        }
		
		if(Everyplay.IsPaused())
		{
			Everyplay.ResumeRecording();
		}
    }
	
	private void JumpIntroFinished()
	{
				PlayGlobal.characterManager.character.ActivateBoosters();
		
		PlayGlobal.characterAnimHelper.JumpIntroFinished();
	}
	
	// = GAME OVER ================================================

	private void GameOver()
	{
        PlayGlobal.backgroundManager.transititonStarted = false;

		// From here GameOver runs once per run: GameOver state is only entered again by a new
		// fall, and ResetGame at the end sets Idle.
		ResetPlayerForces();

		Analytics.gameStarts++;
		
		Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "TimeSpent_Play", System.Convert.ToInt32(Analytics.GameAreaTimer),  pLabel: "Session : " + GlobalReference.data.player.launchCount + "Visit: " + Analytics.gameStarts);

		StopAmbientEnvironmentTrack();
		
		PlayGlobal.ui.coinCurrency.runCount = false;	
		PlayGlobal.ui.premiumCurrency.runCount = false;

		// Currency gathered during the run is only added to the player's totals here. ResetGame
		// does not zero the run counters.
		GlobalReference.data.player.coins += coinsGathered;
		GlobalReference.data.player.premiumCurrency += premiumGathered;

        DoGameOverAnalytics();

		SetOpenMapAfterGameOver(true);
		
		//Tween out UI
		PlayGlobal.ui.GetComponent<Animation>().Play("UI Main Out");
		
		//Deactivate all boosters
		GlobalReference.boosterManager.DeactivateBoosters();
		
		int highestLocalDistanceRun = PlayerPrefs.GetInt("HighestDistanceRun");
		int highestScoreRun = 0;
		
		//Set saved spending coins count so we can determine if we can show double coins store reward animation 
		savedSpendingCoinsCount = 0;
		
		// The flag sent with GameComplete is 1 only when this run beat the HighestDistanceRun
		// value stored in PlayerPrefs.
		if(distance > highestLocalDistanceRun)
		{
			highestScoreRun = 1;
		}

        //Player just completed their first run, sets the flag and sends the distance run
        if(!GlobalReference.data.player.completedFirstRun)
        {
            GlobalReference.data.player.completedFirstRun = true;
            Analytics.Submit_Event_WithValue("PLAY", "GameScore_First", (int)distance, Analytics.characterName);
        }

		int distanceScore = (int)distance;
        Analytics.Submit_Event_WithValue("PLAY", "GameScore", distanceScore, PlayGlobal.level.gameSessionsPlayed.ToString());

		Analytics.Submit_Event_WithValue("PLAY", "GameComplete_" + meansOFDeath, highestScoreRun, gameSessionsPlayed.ToString());	
		
		PlayGlobal.rewardsDeliveriesManager.EndRewardsDeliveries();
		
		GlobalReference.data.player.UpdateTotalDistance(Mathf.RoundToInt(distance));
		
		StopMusic();
		
		GlobalReference.audio.PlayMainTheme();
		
		if (!PlayGlobal.backgroundManager.GetStopActive())
		{
			PlayGlobal.backgroundManager.StopPanning();
		}
	
		GlobalReference.levelManager.UpdateLevelManager();
		GlobalReference.data.player.UpdateDeathCount();
		GlobalReference.data.player.lastDistanceRun = distance;

		// After the first tutorial phase, the map opens through a transition dialog. Before it,
		// the character select dialog opens.
		if(PlayGlobal.tutorialManager.completedFirstPhase)
		{
			GlobalDialogs_Transition window = GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition;
			window.Set("MAP", string.Empty, false, false);
		}
		else
		{
			PlayGlobal.dialogs.Open("CHARACTER SELECT");
		}

		ResetGame();

		PlayGlobal.GameNotificationManager.ResetEventQeue();

		Analytics.savesUsedThisRun = 0;
		
		// Data is saved after the distance, death count and currency updates above, so all of them
		// are persisted.
		GlobalReference.data.Save();

        GlobalReference.gameServices.Leaderboards_Set("TOTAL DISTANCE", (int)GlobalReference.data.player.totalDistanceRun, true);
	}

	public void ResetGame()
	{
		ClearGameOverWait();
		
		currentGameState = GameState.Idle;

		PlayGlobal.underwaterGameManager.obstacleManager.KillAllLefOvers();		
		PlayGlobal.underwaterGameManager.obstacleManager.ResetSetObstacleVariables();
		PlayGlobal.obstacleManager.ResetDifficulty();
		
		currentBreath = 0;
		PlayGlobal.ui.breathMeterMnrg.SetBreathMeter(currentBreath);
		
		currentDificultyLevel = 0;
		
		PlayGlobal.obstacleManager.DestroyAllObstacles();
		
		PlayGlobal.logMananger.animator.SetFloat("Speed", 0);

		if (PlayGlobal.characterManager.character != null)
		{
			PlayGlobal.characterManager.character.ResetCharacter();
		}
		
		ResetPlayerForces();
		
		decrementTime = 0;

		saveVideo = false;

		PlayGlobal.obstacleManager.ResetDifficulty();

		if (PlayGlobal.tutorialManager != null)
		{
			// A tutorial run that is not finished loses 15 m instead of restarting from 0. For
			// example, 40 becomes 25, and 10 becomes 0.
			if (PlayGlobal.tutorialManager.completedFirstPhase)
			{
				distance = 0;
                PlayGlobal.ui.scoreLabel.text = distance.ToString("0M");
			}
			else
			{
				distance = distance - 15;
				
				if (distance < 0)
				{
					distance = 0;
				}
                PlayGlobal.ui.scoreLabel.text = distance.ToString("0M");

				PlayGlobal.tutorialManager.ResetFirstTutorialPhase();
			}
		}

		PlayGlobal.collectiblesManager.ResetRevealedThresholdsList();

		EventManager.Get("UI UPDATE CURRENCY").Call(false);
	}

    private void DoGameOverAnalytics()
    {
        // Convert.ToInt32 rounds to the nearest whole number, so 30.6 s is reported as 31.
        int secondsPlayed = System.Convert.ToInt32(Time.time - gameStartTime);

        if (Analytics.savesUsedThisSession > 0)
        {
            Analytics.Submit_Event_WithValue("PLAY", "GameSecondsPlayed", secondsPlayed, "With Save");
        }
        else
        {
            Analytics.Submit_Event_WithValue("PLAY", "GameSecondsPlayed", secondsPlayed, "No Save");
        }

        Analytics.Submit_Event_WithValue("PLAY", "Game Distance", (int)distance, SCOREMULTIPLIER.ToString());

        FaceBookScorePostManager.instance.lastRunDistance = Mathf.RoundToInt(distance);

        Analytics.ResetRunAnalytics();
    }
	
	public void SetCharacterJumpIntro()
	{
		// Only replays the jump intro when the character is off the log. Otherwise nothing is
		// reset.
		if (!PlayGlobal.characterManager.character.characterIsOnTheLog == true)
		{
			PlayGlobal.characterManager.character.ResetCharacter();
			
			//Set off the character jump intro animation
			PlayGlobal.characterManager.character.animator.SetTrigger("JumpIntro");
			PlayGlobal.characterManager.character.ReverseRagdoll();	
		}
	}
	
	
	/// <summary>
	/// Safe to call with no pending wait. The handle is nulled so Event_Paused skips it.
	/// </summary>
	public void ClearGameOverWait()
	{
		Global.instance.Wait_Remove(waitHandleGameOver);
		waitHandleGameOver = null;
	}
	
	// = SCORE ==================================================

    private void SetScore()
    {
        int intDistance = -1;
        int intNewDistance = -1;

        // Distance grows by deltaTime × 2 × multiplier. For example, 0.02 s with multiplier 1 adds
        // 0.04.
        float distanceAdded = Time.deltaTime * PlayLevel.SCOREMULTIPLIER * GlobalReference.multiplierManager.GetDistanceMultiplier();

        intDistance = (int)distance;

        distance += distanceAdded;

        intNewDistance = (int)distance;

        // Totals, objectives and the label update only when the whole-meter value changes, for
        // example from 9.98 to 10.02, not every frame.
        if (intDistance != intNewDistance)
        {
			GlobalReference.data.player.UpdateTotalDistance();

			GlobalReference.objectivesManager.CheckForRunObjective();

            PlayGlobal.ui.scoreLabel.text = intNewDistance.ToString("0M");
        }
    }


	private void SetScoreUnderwater()
    {
        // Underwater distance grows a quarter meter per second. The label rounds it, so 12.6 shows
        // as 13M.
        distance += Time.deltaTime / 4;
        PlayGlobal.ui.scoreLabel.text = distance.ToString("0M");
    }
	
	//Breath Meter methods

	private void UpdateBreath()
	{
		currentBreath += Time.deltaTime * PlayLevel.SCOREMULTIPLIER;

		// For example, with a fill distance of 100, breath grows 2 per second and reaches 100 %
		// after 50 seconds. Values over 100 % are held at 100.
		float percentage = currentBreath/ fillBreathMeterDistance * 100;

		if (percentage >= 100)
		{
			percentage = 100;
		}

		PlayGlobal.ui.breathMeterMnrg.SetBreathMeter(percentage);
	}
	
	//Background & Enviorment methods

	public void UpdateSoundAndVisuals(int xIntensity, bool firstTime = false)
	{
		//Sound
		if(currentDificultyLevel != xIntensity || firstTime == true)
		{
			if(themeAudioPlayers[0] != null)
			{
				bool playingCheck = themeAudioPlayers[0].GetComponent<AudioSource>().isPlaying;

				if(playingCheck == true)
				{
					themeAudioPlayers[0].Fade(1f, new Range(1f, 0f), (AudioPlayer pPlayer) =>
					{
						pPlayer.Stop();
						
						currentDificultyLevel = xIntensity;
						themeAudioPlayers[0] = GlobalReference.audio.PlayClip(balancing.audioVideoProgressionVars.soundTrackNames[currentDificultyLevel], "MUSIC");
					});
				}
				else
				{
					currentDificultyLevel = xIntensity;
					themeAudioPlayers[0] = GlobalReference.audio.PlayClip(balancing.audioVideoProgressionVars.soundTrackNames[xIntensity], "MUSIC");
				}
			}
			else
			{
				// With no player yet, the track at index currentDificultyLevel is played and the
				// level is not changed.
				themeAudioPlayers[0] = GlobalReference.audio.PlayClip(balancing.audioVideoProgressionVars.soundTrackNames[currentDificultyLevel], "MUSIC");
			}


			//Visuals
			PlayGlobal.backgroundManager.SetAnimSpeed(balancing.audioVideoProgressionVars.bgAnimSpeeds[xIntensity]);

			// Turbulence scales with intensity: 0 gives 0.3 and 2 gives 0.9.
			float turbulenceValue = 0.3f * (xIntensity + 1);

			PlayGlobal.backgroundManager.water2dAnim.SetFloat("Turbulence", turbulenceValue);	
			
		}
	}
	
	private void StopMusic()
	{
		if(themeAudioPlayers[0] != null)
		{
			themeAudioPlayers[0].Stop();
		}
		
		if(themeAudioPlayers[1] != null)
		{
			themeAudioPlayers[1].Stop();
		}
	}
	
	private void SetBreathMeterDistance()
	{
		if(GlobalReference.data.player.underwaterTutorialComplete == true)
		{
			fillBreathMeterDistance = balancing.breathDistance;
		}
		else
		{
			fillBreathMeterDistance = balancing.breathDistance_PreTutorial;
		}
	}
	
	private void SetUnderwaterValues()
	{
		currentPlayerForce = 0;
		playerPressTime = 0;
		decrementTime = 0;
		currentGravity = 0;
		
		// Underwater air time is the balancing default plus the air-tank ability bonus.
		PlayGlobal.underwaterGameManager.SetAirTime(balancing.defaultBreathTime + GlobalReference.abilitiesManager.airTankBreathIncrease);
	}
	
	private void CheckNormalizedBalanceNumber()
	{
		float normalizedCharacterBalanceData = GetAllForcesDelta();

		// A fall happens when |delta| exceeds 1. A negative value is recorded as FellDown_Right
		// and a positive one as FellDown_Left. A normal run goes to SaveState, while a bonus run
		// ends through the bonus level manager.
		if (Mathf.Abs(normalizedCharacterBalanceData) > 1 )
		{
			if(currentGameState != GameState.BonusRun)
			{
				currentGameState = GameState.SaveState;
			}
			else
			{
				BonusRunDeath();
			}

			meansOFDeath = normalizedCharacterBalanceData < 0 ? "FellDown_Right" : "FellDown_Left";

            PlayGlobal.characterManager.character.RagdollDeath(0, 0, 1.25f, ForceMode2D.Force, Vector3.zero);
			
			PlayGlobal.characterManager.character.PlayCharacterFallSFX();
		}
	}
	
	private void BonusRunDeath()
	{
		ResetPlayerForces();
		
		PlayGlobal.bonusLevelManager.BonusRunDeath();
	}
	
	private void ResetPlayerForces()
	{
		currentPlayerForce = 0;
		playerInput = PlayerInput.None;
		playerPressTime = 0;
		currentGravity = 0;
	}
	
	private void UpdateLog()
	{
		if (currentGameState == GameState.Playing)
		{
			// The log spins at |delta| in a normal run. Any other state calling this, which here
			// means the bonus run, multiplies that by the bonus multiplier and by 2.
			PlayGlobal.logMananger.animator.SetFloat("Speed", Mathf.Abs(GetAllForcesDelta()));
		}
		else
		{
			PlayGlobal.logMananger.animator.SetFloat("Speed", Mathf.Abs(GetAllForcesDelta()) * balancing.bonusLevelSpeedMultiplier * 2);
		}
	}
	
	public void SetTutorialBreathMeter()
	{
		fillBreathMeterDistance = balancing.breathDistance_PreTutorial;
	}
	
	public void SetNormalBreathMeter()
	{
		fillBreathMeterDistance = balancing.breathDistance;
	}

	void PauseGame()
	{
		// Escape only opens the pause UI when a session is active (state is not Idle).
		if(currentGameState != GameState.Idle)
		{
			PlayGlobal.ui.Event_Button_Pause(null);
		}
	}
	
	private void EnableBackButton()
	{
		InputManager.Keys_Add(KeyCode.Escape, null, PauseGame);
	}
	
	private void DisableBackButton()
	{
		InputManager.Keys_Remove(KeyCode.Escape, null, PauseGame);
	}

	public bool GetOpenMapAfterGameOver()
	{
		return openMapAfterGameOver;
	}

	public void SetOpenMapAfterGameOver(bool xVal)
	{
		openMapAfterGameOver = xVal;
	}
	
	//========================================================
	// EVENTS
	//==========================================================
	
	private void Events_Set()
	{
		//Call back when video has uploaded to Everyplay
		Everyplay.UploadDidComplete += VideoUploaded;

		EventManager.AddListener("Jump_Intro_Finished", Event_Check_Saved);
		EventManager.AddListener("Scene_Paused", Event_Paused);

		EnableBackButton();
	}

	private void Events_Clear()
	{
		EventManager.RemoveListener("Scene_Paused", Event_Paused);

		DisableBackButton();
	}
	
	private void OnApplicationQuit()
	{
        Analytics.gameExitCount++;
        Analytics.Submit_Event_WithoutValue(category: "HUD/ NAVIGATION", action: "Nav / GameExit",  label: "Session: " + GlobalReference.data.player.launchCount + "Visit: " + Analytics.gameExitCount);
	}
	
	private void OnApplicationPause()
	{
		Analytics.gameExitCount++;
		Analytics.Submit_Event_WithoutValue("HUD/ NAVIGATION", "Nav / GameExit", string.Empty);
	}
	
	private void submitAPPLaunchAnalytic()
	{
		bool noAds = GlobalReference.data.player.FindPurchased("NO_ADS");
		// Reported as 1 if NO_ADS was purchased, otherwise 0, with the launch count as the label.
		int noAdOnly = 0;
		int launchCount = GlobalReference.data.player.launchCount;
		
		if(noAds == true)
		{
			noAdOnly = 1;
		}
		else
		{
			noAdOnly = 0;
		}
		
		Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "Nav / GameEntered", noAdOnly,  pLabel: launchCount.ToString());
	}

	
	
	// EVENTS

	private void Event_Check_Saved(object pParam)
	{
		// Only acts after SavePlayer(true). It clears the flag so that later jump-intro events do
		// not restart play.
		if(saved == true)
		{
			saved = false;

			currentGameState = GameState.Playing;
			PlayGlobal.logMananger.animator.SetTrigger("Start");
		}
	}
	
	private void Event_Paused(object pParam)
	{
		bool isPaused = (bool)pParam;
		
		if(isPaused == true)
		{
			// The delayed fall callback is deactivated while paused, so a save or map dialog
			// cannot open over the pause screen.
			if(waitHandleGameOver != null)
				waitHandleGameOver.active = false;
			
			previousGameState = currentGameState;
			currentGameState = GameState.Paused;
			
			if(Everyplay.IsPaused() == false)
			{
				Everyplay.PauseRecording();
			}
		}
		else
		{
			// Restores whatever state was active before the pause, including one-shot states,
			// which then run on the next Update.
			currentGameState = previousGameState;
			
			if(waitHandleGameOver != null)
				waitHandleGameOver.active = true;
			
			if(Everyplay.IsPaused() == true)
			{
				Everyplay.ResumeRecording();
			}
		}
	}
}
