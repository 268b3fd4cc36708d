/*
 * Holds the in-game HUD: score and currency labels, a badge counting objectives ready to complete,
 * and the pause button, and registers itself as PlayGlobal.ui. UI states are shown by legacy
 * Animation clips looked up in STATE_ANIMATIONS. State_Transition plays the current state's Out
 * clip, or the target's In clip when closed. The Event_Animation_Out and Event_Animation_In
 * animation events then chain to the target's In clip and finish with State_Set and the stored
 * callback. A scene-loaded event resets the HUD to Closed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TMPro;
public class PlayUI : MonoBehaviour
{

	public enum State
	{
		Closed,
		Main,
		Record,
		Play,
	}
	
	public enum AnimationType
	{
		In,
		Out,
	}
	[HideInInspector]
	public Camera uiCamera;
	public GameUIButtonScaleDown pauseButton;
	public TextMeshPro scoreLabel;
	public TextMeshPro coinCountLabel;
	public TextMeshPro premiumCurrencyLabel;
	public Transform content;
	public Animator topHUDAnimator;
	// particle anchors
	public Transform CoinFXEndTarget;
	public Transform PeltFXEndTarget;
	public BreathMeterManager breathMeterMnrg;
	public UnderwaterRewardMultiplierUI rewardMultiplierUI;

	public GameObject objectivesNotification;
	public TextMeshPro objectivesNotificationText;
	//difficulty
	public TextMeshPro difficultyName;
	public TextMeshPro difficultyDistanceCounter;
	public GameUICurrency coinCurrency;
	public GameUICurrency premiumCurrency;

	bool eventsAreSet;

	private State state;
	private State stateTo;
	private bool transitioning;
	private Action __transitioned;
	private PlayDialogs_PauseMenu pauseDialog;
	
	
	/// <summary>
	/// Rows are indexed by (int)State and columns by (int)AnimationType, so the enum order must
	/// match the rows: State.Play (3) with Out (1) gives "UI Play Out". The Closed row holds no
	/// clips.
	/// </summary>
	private static readonly string[,] STATE_ANIMATIONS = new string[,] {
		{null, null},
		{"UI Main In", "UI Main Out"},
		{"UI Record In", "UI Record Out"},
		{"UI Play In", "UI Play Out"},
	};
	
	void Awake ()
	{
		PlayGlobal.ui = this;
		uiCamera = GetComponentInChildren<Camera>();
	}
	
	void Start ()
	{
		Events_Set();
		// The flag stops Event_Animation_In from subscribing a second time, which would make one
		// pause press fire twice.
		eventsAreSet = true;
		EventManager.Get("UI UPDATE CURRENCY").Call(false);
		CheckForReadyObjectives();
	}
	
	void OnDestroy ()
	{
		Events_Clear();
	}
	
	void Init ()
	{
		State_Set(State.Closed);
	}

	public void Update_Top_Hud()
	{
		topHUDAnimator.SetTrigger("EarningCoins");
	}

	public void CheckForReadyObjectives()
	{
		List<DataPlayerObjective> playerObjectives = GlobalReference.data.player.objectives.FindAll(delegate(DataPlayerObjective oFind)
		{
				return oFind.readyToComplete;
		});
		
		if(playerObjectives.Count > 0)
		{
			objectivesNotification.SetActive(true);
			// The "0" format prints the whole count with no decimals, so 3 ready objectives show
			// as "3".
			objectivesNotificationText.text = playerObjectives.Count.ToString("0");
		}
		else
		{
			objectivesNotification.SetActive(false);
		}
	}
	
	
	void State_Set (State pState)
	{
		// Closing first snaps the Main and Play Out clips to their last frame, so only the new
		// state's In pose stays applied.
		State_CloseAll();
		
		state = stateTo = pState;
		// Closed has null clip names, so there is no pose to sample.
		if (state == State.Closed) return; //Don't need to samle anything to disable.
		UnityHelper.Animation_SampleLast(STATE_ANIMATIONS[(int)state, (int)AnimationType.In], GetComponent<Animation>());
	}
	
	/// <summary>
	/// Only one callback is kept, so a new transition started mid-way replaces the earlier caller's
	/// callback.
	/// </summary>
	public void State_Transition (State pState, Action pCallback = null)
	{
		__transitioned = pCallback;
		transitioning = true;
		stateTo = pState;
		
		if (state == State.Closed) {
			GetComponent<Animation>().Play(STATE_ANIMATIONS[(int)stateTo, (int)AnimationType.In]);
			GetComponent<Animation>().Sample();
		} else {
			GetComponent<Animation>().Play(STATE_ANIMATIONS[(int)state, (int)AnimationType.Out]);
			GetComponent<Animation>().Sample();
		}
	}
	
	private void State_CloseAll ()
	{
		transitioning = false;
		state = stateTo = State.Closed;

		UnityHelper.Animation_SampleLast(STATE_ANIMATIONS[(int)State.Main, (int)AnimationType.Out], GetComponent<Animation>());
		UnityHelper.Animation_SampleLast(STATE_ANIMATIONS[(int)State.Play, (int)AnimationType.Out], GetComponent<Animation>());
	}

	public void Events_Set()
	{
		EventManager.AddListener("Scene_Loaded", Event_Scene_Loaded);
		pauseButton.__released += Event_Button_Pause;
	}

	public	void Events_Clear()
	{
		EventManager.RemoveListener("Scene_Loaded", Event_Scene_Loaded);
		pauseButton.__released -= Event_Button_Pause;
	}
	
	private void Event_Scene_Loaded (object pData)
	{
		Init();
	}
	
	// animation event
	private void Event_Animation_In ()
	{
		// Subscribes here as well, in case an In animation finishes before Start has run.
		if( !eventsAreSet )
		{
			Events_Set();
			eventsAreSet = true;	
		}
		
		transitioning = false;
		State_Set(stateTo);
		if(__transitioned != null)
		{
			// Clearing the callback after calling it makes it run once per transition.
			__transitioned();
			__transitioned = null;
		}
	}

	private void Event_Animation_Out ()
	{		
		state = State.Closed;
		
		// An Out clip only finishes half of a change to a new state: the target's In clip plays
		// next, and the callback waits for Event_Animation_In.
		if (stateTo != State.Closed) {
			GetComponent<Animation>().Play(STATE_ANIMATIONS[(int)stateTo, (int)AnimationType.In]);
			GetComponent<Animation>().Sample();
		} else {
			transitioning = false;
			if (__transitioned != null) {
				__transitioned();
				__transitioned = null;
			}
		}
	}
	
	public void Event_Button_Pause(GameObject pCaller)
	{
		// Paused is included so that a second press while paused closes the open pause dialog.
		if(PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun
		   || PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing
		   || PlayGlobal.level.currentGameState == PlayLevel.GameState.UnderWater 
		   || PlayGlobal.level.currentGameState == PlayLevel.GameState.Paused)
		{
			if (pauseDialog != null) {
				pauseDialog.Close();
				pauseDialog = null;
			} else
			{
				// While a reward incentive dialog is up, no pause menu opens, but the notification
				// queue is still reset and any banner removed.
				if(PlayGlobal.GameNotificationManager.RewardIncentiveDialogInstance == null)
				{
					pauseDialog = PlayGlobal.dialogs.Open("PAUSE MENU") as PlayDialogs_PauseMenu;
				}
				PlayGlobal.GameNotificationManager.ResetEventQeue();
				PlayGlobal.GameNotificationManager.DestroyExistingBanner();
				
			}
		}	
	}
}
