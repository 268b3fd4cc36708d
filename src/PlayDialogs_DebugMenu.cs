/*
 * Debug dialog that reads and writes flags on PlayGlobal.debugManager. Its toggle buttons flip
 * debug mode and invincibility and rewrite their own labels, other buttons grant currency or
 * unlock coin runs, and two sliders set a forced level and a forced starting distance while they
 * are dragged. Start copies the manager's current state into the labels. Events_Set and
 * Events_Clear attach and detach the same handlers in matching pairs, and Closed pushes the forced
 * level again when debug mode is on.
 */
using UnityEngine;
using Prime31;

public class PlayDialogs_DebugMenu : Dialog
{
	
	private EventObject changeVolumeMusic;
	private EventObject changeVolumeSFX;
	private float musicRatio;
	private float sfxRatio;
	private float zero;
	

	/* UNSERIALIZED */

	/* TEXT */

	public TMPro.TextMeshPro textInvincibility;
	public TMPro.TextMeshPro textDebug;
	public TMPro.TextMeshPro textSliderLevelSelect;
	public TMPro.TextMeshPro textSliderStartingRunDistance;

	/* BUTTON */

	public GameUIButtonScaleDown buttonClose;
	public GameUIButtonScaleDown buttonDebugOnOff;
	public GameUIButtonScaleDown buttonInvicincibility;
	public GameUIButtonScaleDown buttonUnlockAllCoinRuns;
	public GameUIButtonScaleDown buttonSoftCurrency;
	public GameUIButtonScaleDown buttonHardCurrency;
	public GameUIButtonScaleDown buttonUnlockAllItems;

	/* SLIDER */
	
	public InputColliderTouchSlider Slider_DebugDisanceModifier;
	public InputColliderTouchSlider SliderLevelSelector;
	
	/* Facebook */

	[HideInInspector]public PlayDialogs_MainMenu mainMenuDialog;
	private bool loggedIn;
	public GameObject ConnectText;
	public GameObject inviteText;

	/* UNITY */
	
	public void Start()
	{
		SetDebugButtonsText();
	}
	
	/* DIALOG */
	
	public override void Open()
	{
		base.Open();

		SwapFacebookText();
	}

	public override void Closed()
	{
		base.Closed();

		// The forced level is only pushed again on close while debug mode is on; the level slider
		// already calls SetForcedLevel on each valid drag step whatever this flag is.
		if (PlayGlobal.debugManager.debugIsOn)
			PlayGlobal.debugManager.SetForcedLevel();
	}

	/* BUTTONS */
	
	void SetButtonScale()
	{
	}

	void SwapFacebookText()
	{
		if (FacebookCombo.isSessionValid())
		{
		
		}
		else if(mainMenuDialog != null)
		{
			// With no valid Facebook session, the main menu's label swap runs so it shows the
			// logged-out texts; the null check skips this when the dialog has no main menu
			// reference.
			mainMenuDialog.SwapFacebookText();
		}
	}
	/* EVENT */
	
	protected override void Events_Set()
	{
		base.Events_Set();
		
		/* GET */
		
		changeVolumeMusic = EventManager.Get("volumeMusic");
		changeVolumeSFX = EventManager.Get("volumeSFX");

		// Each subscription here has a matching removal in Events_Clear; a delegate added twice
		// would run twice per release.
		buttonClose.__released += Event_Button_Close;
		buttonDebugOnOff.__released += Event_Button_Debug;
		buttonInvicincibility.__released += Event_Button_Invincibility;
		buttonUnlockAllCoinRuns.__released += Event_Button_UnlockCoinRuns;
		buttonSoftCurrency.__released += Event_Button_SoftCurrency;
		buttonHardCurrency.__released += Event_Button_HardCurrency;
		buttonUnlockAllItems.__released += Event_Button_Unlock_All_Items;

		Slider_DebugDisanceModifier.__dragging += Event_Slider_DebugDistanceModifier;
		SliderLevelSelector.__dragging += Event_Slider_LevelSelector;
		
		Slider_DebugDisanceModifier.__released += Event_Slider_Released;
		SliderLevelSelector.__released += Event_Slider_Released;
		}
	
	protected override void Events_Clear()
	{
		base.Events_Clear();
		
		/* GET */
		
		buttonClose.__released -= Event_Button_Close;
		buttonDebugOnOff.__released -= Event_Button_Debug;
		buttonInvicincibility.__released -= Event_Button_Invincibility;
		buttonUnlockAllCoinRuns.__released -= Event_Button_UnlockCoinRuns;
		buttonSoftCurrency.__released -= Event_Button_SoftCurrency;
		buttonHardCurrency.__released -= Event_Button_HardCurrency;
		buttonUnlockAllItems.__released -= Event_Button_Unlock_All_Items;

		Slider_DebugDisanceModifier.__dragging -= Event_Slider_DebugDistanceModifier;
		SliderLevelSelector.__dragging -= Event_Slider_LevelSelector;
		
		Slider_DebugDisanceModifier.__released -= Event_Slider_Released;
		SliderLevelSelector.__released -= Event_Slider_Released;

		FacebookManager.sessionOpenedEvent -= SwapFacebookText;
	}
	
	void Event_Button_Close(GameObject pCaller)
	{
		Close();
	}

	void Event_Button_Debug(GameObject pCaller)
	{
		// The label is written together with the flag and always shows the state the flag is
		// switched to.
		if (PlayGlobal.debugManager.debugIsOn){
			textDebug.text = "DEBUG OFF";
			PlayGlobal.debugManager.debugIsOn = false;
		}
		else
		{
			textDebug.text = "DEBUG ON";
			PlayGlobal.debugManager.debugIsOn = true;	
		}
	}

	void Event_Button_Invincibility(GameObject pCaller)
	{
		if (!PlayGlobal.debugManager.playerIsInvincible){
			textInvincibility.text = "INVINCIBILITY ON";
			PlayGlobal.debugManager.playerIsInvincible = true;
		}
		else
		{
			textInvincibility.text = "INVINCIBILITY OFF";
			PlayGlobal.debugManager.playerIsInvincible = false;
		}
	}
	
	void Event_Button_UnlockCoinRuns(GameObject pCaller)
	{
		// This is one-way: nothing in this dialog sets the flag back to false.
		PlayGlobal.debugManager.unlockAllCoinRuns = true;
	}

	void Event_Button_SoftCurrency(GameObject pCaller)
	{
		PlayGlobal.debugManager.GetCoins();
	}

	void Event_Button_HardCurrency(GameObject pCaller)
	{
		PlayGlobal.debugManager.GetPremiumCurrency();
	}
	
	void Event_Button_Unlock_All_Items(GameObject pCaller)
	{
		PlayGlobal.tutorialManager.ResetTutorial();
		
		Analytics.Submit_Event_WithoutValue ("HUD/ NAVIGATION","Nav / CreditsSelected",string.Empty);
	}

	void Event_Slider_LevelSelector(float pAmount)
	{
		// Convert.ToInt16 rounds to the nearest whole number, with halves going to even. With
		// snapCount 9 and pAmount 0.34, 3.06 becomes level index 3, which is shown as "Level: 4".
		int l_tempLevel = System.Convert.ToInt16(SliderLevelSelector.snapCount * pAmount);
		
		// An index at or past the level count only updates the label, and no data is changed or
		// saved.
		if (l_tempLevel < GlobalReference.data.levels.dataLevels.Count)
		{
			// Every stored run distance is zeroed and saved before the level is forced, on each
			// drag step that lands on a valid index.
			for (int i = 0; i < GlobalReference.data.runDistances.runDistance.Count; i++)
			{
				GlobalReference.data.runDistances.runDistance[i].distanceRun = 0;
			}
			
			GlobalReference.data.Save();
			
			PlayGlobal.debugManager.forcedLevel = l_tempLevel;
			PlayGlobal.backgroundManager.LoadTextures(l_tempLevel);
			PlayGlobal.debugManager.SetForcedLevel();
		}

		textSliderLevelSelect.text = "Level: " + (l_tempLevel + 1);
	}

	void Event_Slider_DebugDistanceModifier(float pAmount)
	{
		// No rounding happens here: snapCount 100 and pAmount 0.25 give a starting distance of 25.
		float l_tempDistanceIncrement = System.Convert.ToSingle(Slider_DebugDisanceModifier.snapCount * pAmount);

		textSliderStartingRunDistance.text = "Starting Distance: " + l_tempDistanceIncrement;
		PlayGlobal.debugManager.forcedStartingDistance = l_tempDistanceIncrement;
	}

	void Event_Slider_Released(GameObject pCaller)
	{
	}

	void Event_FB_Connect()
	{
	}

	void SetDebugButtonsText()
	{
		// Only the ON texts are written; when a flag is off, the label keeps the text it already
		// has. The level label adds one, so forcedLevel 0 shows as "Level: 1".
		if (PlayGlobal.debugManager.playerIsInvincible)
		{
			textInvincibility.text = "INVINCIBILITY ON";
		}
		if (PlayGlobal.debugManager.debugIsOn)
		{
			textDebug.text = "DEBUG ON";
		}

		textSliderLevelSelect.text = "Level: " + (PlayGlobal.debugManager.forcedLevel + 1);

	}
}
