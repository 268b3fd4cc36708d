/*
 * Main menu and post-run score screen. It registers itself as PlayGlobal.mainMenu for its lifetime
 * and, after opening, waits a short delay before hooking the play button; the
 * "Jump_Intro_Finished" event can also hook it, and a flag stops a double hook. Its buttons open
 * other dialogs by name, show leaderboards and achievements, or drive Facebook login, invites and
 * score sharing, most of them logging an analytics event. SetScores fills the score labels and
 * keeps the best score in PlayerPrefs, and the Escape key quits only when neither the settings
 * dialog nor the currency store is referenced.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Prime31;

public class PlayDialogs_MainMenu : Dialog
{
	/// <summary>
	/// PlayerPrefs key holding the best score; CheckForHighScore reads it and
	/// SaveNewFurthestDistance writes it.
	/// </summary>
	const string HIGHEST_SCORE_KEY = "HighestDistanceRun";
	
	/* UNSERIALIZED */

	/* BUTTON */

	public GameUIButtonScaleDown buttonAchievements;
	public GameUIButtonScaleDown buttonRatings;
	public GameUIButtonScaleDown buttonStart;
	public GameUIButtonScaleDown buttonRemoveAds;
	public GameUIButtonScaleDown buttonConnectToFacebook;
	public GameUIButtonScaleDown buttonShare;
	public GameUIButtonScaleDown buttonSettings;
	public GameUIButtonScaleDown buttonStore;
	public GameUIButtonScaleDown buttonStoreCharacter;
	public GameUIButtonScaleDown buttonReplay;
	public GameUIButtonScaleDown buttonCoinStore;
	public GameUIButtonScaleDown buttonPremiumStore;

	public GameObject GOnewGame;
	public GameObject GOgameOver;

	public Animator animatorMainMenu;
	
	/* TEXT */

	public TMPro.TextMeshPro currentScore;
	public TMPro.TextMeshPro bestScore;

	public InputColliderTouchButton buttonFyberTest;

	/* PRIVATE */

	private bool hideAds;
	[HideInInspector]public bool showingBanner;
	private bool startGame;
	private bool eventsSet;
	
	/* Facebook */

	public GameObject ConnectText;
	public GameObject inviteText;

	/* NETWORK */
	
	private bool firstScoreSet;
	public bool internetAvailable;
	private PlayDialogs_Settings settingsDialog;


	/* UNITY */

	protected override void Awake()
	{
		base.Awake();

		PlayGlobal.mainMenu = this; 
	}

	void Start()
	{
		
		animatorMainMenu.SetBool("IsDisplayingBanner", false);
		animatorMainMenu.SetBool("IsAdsEnabled", false);
		
		EventManager.Get("UI UPDATE CURRENCY").Call(false);

		SwapFacebookText();
	}

	protected override void OnDestroy()
	{
		// The global is cleared before base teardown so it never points at a destroyed menu.
		PlayGlobal.mainMenu = null;
		base.OnDestroy();
	}
	
	/* DIALOG */
	
	public override void Open()
	{
		base.Open();
		
		GlobalReference.audio.PlayClip("MAIN MENU IN", "SFX");
	}

	public override void Opened()
	{
		base.Opened();
			
		// The jump intro starts only when a character exists; without one, EnableControls still
		// hooks the play button after its delay.
		if(PlayGlobal.characterManager.character != null)
			PlayGlobal.level.SetCharacterJumpIntro();
		
		
		Analytics.ResetAreaTimer();
		
		// Controls are enabled from a coroutine, so the play button stays unhooked for the first
		// 0.6 seconds after opening.
		StartCoroutine(EnableControls());
	}

	public override void Close()
	{
		base.Close();
		
		Events_Clear();

		Analytics.mainMenuViews ++;
		// GameAreaTimer, reset in Opened, is rounded to a whole number by Convert.ToInt32 and sent
		// with the launch count and this session's menu view count.
		Analytics.Submit_Event_WithValue("HUD/ NAVIGATION","TimeSpent_MainMenu", System.Convert.ToInt32(Analytics.GameAreaTimer), "Session : " + GlobalReference.data.player.launchCount + "Visit: " + Analytics.mainMenuViews);
	}

	public override void Closed()
	{
		base.Closed();

		// The checks run in this order, so a finished first tutorial phase opens boosters even on
		// a first playthrough; only when neither applies does the level start directly.
		if (startGame)
		{
			if (PlayGlobal.tutorialManager.completedFirstPhase)
			{
				PlayGlobal.dialogs.Open("BOOSTERS");
			}
			else if (GlobalReference.data.player.firstPlaythrough)
			{
				ShowTutorialIntro();
			}
			else
			{
				PlayGlobal.ui.State_Transition(PlayUI.State.Main);
				PlayGlobal.level.StartGame();
			}
		}
	}

	/* BUTTONS */
	
	void SetButtonScale()
	{
		// Eight buttons are forced back to unit scale, and the start button also gets the "UI
		// BUTTON PLAY" click override.
		buttonAchievements.OverrideScale(Vector3.one);
		buttonRatings.OverrideScale(Vector3.one);
		buttonStart.OverrideScale(Vector3.one);
		buttonRemoveAds.OverrideScale(Vector3.one);
		buttonConnectToFacebook.OverrideScale(Vector3.one);
		buttonShare.OverrideScale(Vector3.one);
		buttonSettings.OverrideScale(Vector3.one);
		buttonStore.OverrideScale(Vector3.one);
		
		buttonStart.OverrideButtonClick("UI BUTTON PLAY");
	}
	
	/* FUNCTION */

	IEnumerator EnableControls()
	{			
		yield return new WaitForSeconds(0.6f);

		// The play button is hooked after 0.6 s, then the log rotation starts, and after a further
		// 0.35 s any Everyplay recording still running is stopped.
		Event_Set_Select();

		PlayGlobal.logMananger.StartRotation();
		yield return new WaitForSeconds(0.35f);
		
		if (Everyplay.IsRecording())
			Everyplay.StopRecording();
		
	}

	public void SetScores(int pCurrentScore)
	{
		if(!firstScoreSet)
			firstScoreSet = true;
			
		// Swaps the new-game panel for the game-over panel. The "###" placeholder is replaced, so
		// the label must still contain it for the score to appear.
		GOnewGame.SetActive(false);
		GOgameOver.SetActive(true);
		currentScore.text = currentScore.text.Replace("###", pCurrentScore.ToString("0"));
		
		CheckForHighScore(pCurrentScore);
	}

	void CheckForHighScore(int pCurrentScore)
	{
		// With no stored key, the best score starts at 0 and a first-score event is sent. Example:
		// with 120 stored, a score of 150 is saved and shown, while 90 shows 120. With no key, a
		// score of 0 is not saved, because 0 > 0 is false.
		int l_HighestScore = 0;

		Analytics.Submit_Event_WithValue("PLAY", "GameScore", pCurrentScore, PlayGlobal.level.gameSessionsPlayed + "");
		
		if (PlayerPrefs.HasKey(HIGHEST_SCORE_KEY))
		{
			l_HighestScore = PlayerPrefs.GetInt(HIGHEST_SCORE_KEY);
		}
		else
		{
			Analytics.Submit_Event_WithValue("PLAY", "GameScore_First", pCurrentScore, string.Empty);
		}

		if (pCurrentScore > l_HighestScore)
		{
			SaveNewFurthestDistance(pCurrentScore);
			bestScore.text = bestScore.text.Replace("###", pCurrentScore.ToString("0"));
		}
		else
		{
			bestScore.text = bestScore.text.Replace("###", l_HighestScore.ToString("0"));
		}
	}

	void SaveNewFurthestDistance(int pCurrentScore)
	{
		// This only sets the value; it does not call PlayerPrefs.Save.
		PlayerPrefs.SetInt(HIGHEST_SCORE_KEY, pCurrentScore);
	}

	/// <summary>
	/// Also subscribed to FacebookManager.sessionOpenedEvent, so the labels switch to invite and
	/// the user graph request runs as soon as a session opens.
	/// </summary>
	public void SwapFacebookText()
	{
		if (FacebookCombo.isSessionValid())
		{
			ConnectText.SetActive(false);
			inviteText.SetActive(true);

			FaceBookScorePostManager.instance.UserGraphRequest();
		}
		else
		{
			ConnectText.SetActive(true);
			inviteText.SetActive(false);
		}
	}

	public void ShowTutorialIntro()
	{
		GlobalReference.dialogs.Open("WELCOME");
	}

	void CloseApplication()
	{
		// Escape quits only when no settings dialog has been referenced and the currency store is
		// not set; settingsDialog is assigned in Event_Button_Settings.
		if (settingsDialog == null && PlayGlobal.ui.coinCurrency.currencyStore == null)
		{
			Application.Quit();
		}
	}

	void EnableBackButton()
	{
		// EnableBackButton runs from Events_Set and DisableBackButton from Events_Clear, both with
		// the same key and callback.
		InputManager.Keys_Add(KeyCode.Escape, null, CloseApplication);
	}

	void DisableBackButton()
	{
		InputManager.Keys_Remove(KeyCode.Escape, null, CloseApplication);
	}
	
	/* EVENT */

	protected override void Events_Set()
	{
		// The start button is not subscribed here; Event_Set_Select hooks it after the
		// EnableControls delay or when the jump intro finishes.
		base.Events_Set();
		
		buttonAchievements.__released += Event_Button_Achievements;
		buttonRatings.__released += Event_Button_Ratings;
		buttonRemoveAds.__released += Event_Button_RemoveAds;
		buttonConnectToFacebook.__released += Event_Button_ConnectToFacebook;
		buttonSettings.__released += Event_Button_Settings;
		buttonReplay.__released += Event_Button_Replay;
		buttonShare.__released += Event_Button_Share_Score;
		buttonStore.__released += Event_Button_Store;
		buttonStoreCharacter.__released += Event_Button_Store_Character;
		
		buttonFyberTest.__released += Event_Button_Fyber_Test;
		
		
		EnableBackButton();

		EventManager.AddListener("Jump_Intro_Finished", Event_Enable_Select);
		FacebookManager.sessionOpenedEvent += SwapFacebookText;
		Everyplay.UploadDidStart += Event_Button_Replay_uploaded;
		
		
	}
	
	protected override void Events_Clear()
	{
		base.Events_Clear();
		
		/* GET */
		
		buttonAchievements.__released -= Event_Button_Achievements;
		buttonRatings.__released -= Event_Button_Ratings;
		buttonRemoveAds.__released -= Event_Button_RemoveAds;
		buttonConnectToFacebook.__released -= Event_Button_ConnectToFacebook;
		buttonSettings.__released -= Event_Button_Settings;
		buttonReplay.__released -= Event_Button_Replay;
		buttonShare.__released -= Event_Button_Share_Score;
		buttonStore.__released -= Event_Button_Store;
		buttonStoreCharacter.__released -= Event_Button_Store_Character;
		
		buttonFyberTest.__released -= Event_Button_Fyber_Test;

		DisableBackButton();

		EventManager.RemoveListener("Jump_Intro_Finished", Event_Enable_Select);
		FacebookManager.sessionOpenedEvent -= SwapFacebookText;
		Everyplay.UploadDidStart -= Event_Button_Replay_uploaded;
	}
	

	void Event_Set_Select()
	{
		// The eventsSet flag stops EnableControls and the jump-intro event from both adding
		// Event_Button_Play, which would run the play handler twice per release.
		if (!eventsSet)
		{
			buttonStart.__released += Event_Button_Play;
			eventsSet = true;
		}
	}

	void Event_Clear_Select()
	{
		// Resets the flag so the next Event_Set_Select can hook the button again.
		buttonStart.__released -= Event_Button_Play;
		eventsSet = false;
	}

	void Event_Button_Achievements(GameObject pCaller)
	{
		
		// Google Play Games is activated when the player authorized it earlier but the service is
		// not authenticated, and this happens before connectivity is checked.
		if(!GlobalReference.gameServices.authenticated && GlobalReference.data.player.authorizedGooglePlay)
			GooglePlayGames.PlayGamesPlatform.Activate();
		
		if(GlobalReference.internetAvailable)
		{
			GlobalReference.gameServices.Achievements_Show();
		}
		else
		{
			GlobalReference.dialogs.Open("NO_INTERNET");
		}
	}

	void Event_Button_Ratings(GameObject pCaller)
	{
		if(GlobalReference.internetAvailable)
		{
			GlobalReference.gameServices.Leaderboards_Show();
		}
		else
		{
			GlobalReference.dialogs.Open("NO_INTERNET");
		}
	}

	void Event_Button_Play(GameObject pCaller)
	{
		// Opens the transition dialog and hands it "MAP" and "MAIN MENU" with three flags.
		GlobalDialogs_Transition l_dialog = GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition;		
		l_dialog.Set("MAP", "MAIN MENU", true, false, false);
	}

	void Event_Button_RemoveAds(GameObject pCaller)
	{
		PlayDialogs_RemoveAds l_dialog = PlayGlobal.dialogs.Open("REMOVE ADS") as PlayDialogs_RemoveAds;
		// Passes this menu to the remove-ads dialog.
		l_dialog.Set(this);
	}

	void Event_Button_ConnectToFacebook(GameObject pCaller)
	{
		// With a valid session the button sends an invite and counts a connect selection; without
		// one it starts a login and counts a disconnect selection, each with its own counter.
		bool sessionValid = FacebookCombo.isSessionValid();
		
		if (sessionValid)
		{
			FaceBookScorePostManager.instance.InviteToFacebook();
			
			Analytics.facebookConnectSelected++;
			Analytics.Submit_Event_WithoutValue ("HUD/ NAVIGATION","Nav / FacebookConnectSelected"," Session # " + GlobalReference.data.player.launchCount + " Visit # " + Analytics.facebookConnectSelected);
		}
		else
		{
			FaceBookScorePostManager.instance.LogInToFacebook();
			
			Analytics.facebookDisconnectSelected++;
			Analytics.Submit_Event_WithoutValue ("HUD/ NAVIGATION","Nav / FacebookDisconnectSelected"," Session # " + GlobalReference.data.player.launchCount + " Visit # " + Analytics.facebookDisconnectSelected);
		}
	}

	void Event_Button_Settings(GameObject pCaller)
	{
		// CloseApplication checks the reference kept here, and the back-reference gives the
		// settings dialog access to this menu.
		settingsDialog = PlayGlobal.dialogs.Open("SETTINGS") as PlayDialogs_Settings;
		settingsDialog.mainMenuDialog = this;

		Analytics.settingsViewCount ++;
		Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "Nav / SettingsViewed",GlobalReference.data.player.launchCount, " Session # " + GlobalReference.data.player.launchCount + " Visit" + Analytics.settingsViewCount);
	}

	void Event_Enable_Select(object pParam)
	{
		Event_Set_Select();
	}

	void Event_Recieved_Ad()
	{
		// Sets the banner flag and animator state; the failure handler clears the animator state
		// only when a banner has been shown.
		showingBanner = true;
		GlobalReference.audio.PlayClip("MAIN MENU BANNER APPEAR", "SFX");
		
		animatorMainMenu.SetBool("IsDisplayingBanner", true);
	}

	void Event_FailedToRecieve_Ad(string pParam)
	{
		if(showingBanner)
		{
			animatorMainMenu.SetBool("IsDisplayingBanner", false);
		}
	}

	void Event_Button_Replay(GameObject pCaller)
	{
		Everyplay.ShowSharingModal();
		Analytics.ReplayViewsThisSession++;
		Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "Nav / Game Replay Viewed",GlobalReference.data.player.launchCount,Analytics.ReplayViewsThisSession.ToString());
	}
	
	void Event_Button_Replay_uploaded(int videoId)
	{
	}

	void Event_Button_Share_Score(GameObject pCaller)
	{
		if(GlobalReference.internetAvailable)
		{
			// This needs internet. With a valid session, sharing also needs ranFirstRun, and a
			// valid session without it does nothing; without a session, a login with read
			// permissions starts.
			bool sessionValid = FacebookCombo.isSessionValid();
			
			if (FaceBookScorePostManager.instance.ranFirstRun && sessionValid)
			{
				Debug.LogError(" Sharing Score to facebook");
				FaceBookScorePostManager.instance.sharing = true;
				FaceBookScorePostManager.instance.ShareScoreToFacebook();
			}
			else if(!sessionValid)
			{
				FaceBookScorePostManager.instance.LogInToFacebookWithReadPermissions();
			}
		}
		else
		{
			GlobalReference.dialogs.Open("NO_INTERNET");	
		}
	}


	void Event_Button_Store(GameObject pCaller)
	{	
		GlobalDialogs_Transition l_dialog = GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition;		
		// Both store buttons go back to "MAIN MENU" and share store_Enter_Count; the character
		// variant also opens the characters page.
		l_dialog.SetStoreBackPath("MAIN MENU", false);
		
		Analytics.store_Enter_Count++;
		Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "Nav / ShopSelected",Analytics.store_Enter_Count,string.Empty);
		Analytics.Submit_Event_WithoutValue("HUD/ NAVIGATION","Nav/StoreSelected", "MainMenu");
	}

	void Event_Button_Store_Character(GameObject pCaller)
	{	
		GlobalDialogs_Transition l_dialog = GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition;		
		l_dialog.SetStoreBackPath("MAIN MENU", false);
		l_dialog.SetStoreCharactersOpen();
		
		Analytics.store_Enter_Count++;
		Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "Nav / CharacterShopSelected",Analytics.store_Enter_Count,string.Empty);
	}
	
	//Fyber
	
	void Event_Button_Fyber_Test(GameObject pCaller)
	{
		// Plays a reward video ad; the callback opens "VIDEO UNAVAILABLE" only when the ad did not
		// succeed.
		GlobalReference.videoAds.ShowVideo(VideoAdManager.AdType.Reward, Event_VideoAd_Completed);
	}
	
	void Event_VideoAd_Completed(bool pSuccess)
	{
		if(pSuccess)
		{
		}
		else
		{
			PlayGlobal.dialogs.Open("VIDEO UNAVAILABLE");
		}
	}

}
