/*
 * Drives the level map screen: Open starts a looping water sound and builds the gift buttons, and
 * Opened hands Events_Set_Delayed to mapManager.Set so the button, Facebook and back-key handlers
 * are attached only when that callback runs. While the map is up the character animator is frozen
 * and the game background hidden; Close and Closed undo both, report time spent, and lead on to
 * the boosters or welcome dialog when a game start was requested. Buttons either leave through the
 * GLOBAL TRANSITION dialog or, when online, open Facebook, replay sharing or leaderboards, and
 * otherwise open NO_INTERNET.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class PlayDialogs_Map : Dialog
{
	public GameUIButtonScaleDown	buttonClose				= null;
	public GameUIButtonScaleDown	buttonStore				= null;
	public GameUIButtonScaleDown	buttonFacebook			= null;
	public GameUIButtonScaleDown	buttonReplay			= null;
	public GameUIButtonScaleDown	buttonLeaderboards		= null;
	public GameUIButtonScaleDown	buttonPlay				= null;
	
	public MapManager				mapManager				= null;
	public MapInfoPanelManager		mapInfoPanel			= null;
	/// <summary>
	/// Order matters: each controller receives its list index as its state in RenderMapGifts.
	/// </summary>
	public List<LevelRewardsButtonController>	giftObjects = new List<LevelRewardsButtonController>();
	
	public TMPro.TextMeshPro fbBtnText;

	
	private float		currentPosition						= 0;
	private bool		backToMain							= false;
	private bool		internetAvailable					= false;
	
	private AudioPlayer	waterPlayer							= null;
	private AudioChannel waterChannel						= null;
	/// <summary>
	/// Handle of the delayed incentive call scheduled in OnApplicationFocus, kept so OnDestroy can
	/// remove it from Global's wait list.
	/// </summary>
	private Global.WaitItem waitHandle					= null;

	protected override void Awake()
	{
		base.Awake();
		
		// The player is bound to this object on the SFX channel and the MAP WATER LOOP clip is
		// loaded once here, so Open only has to start it and OnDestroy unbinds it.
		waterChannel			= GlobalReference.audio.GetChannel("SFX");
		waterPlayer				= waterChannel.Bind(this.gameObject);
		
		AudioPlayerClip clip	= GlobalReference.audio.GetClip("MAP WATER LOOP");
		
		waterPlayer.Load(clip.clip, true, 0.1f, 1.0f, 0.0f, 128);
	}
	
	private void Start()
	{
		buttonReplay.gameObject.SetActive(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if( Global.instance != null )
		{
			Global.instance.Wait_Remove(waitHandle);
		}
		
		if( waterPlayer != null )
		{
			waterPlayer.Unbind();
			waterPlayer = null;
		}
	}

	private void OnApplicationFocus(bool pFocused)
	{
		// Each time the app regains focus, the return incentives are shown after a 0.2 second wait
		// rather than at once.
		if (pFocused) {
			waitHandle = Global.instance.Wait(0.2f, ()=>{
				GlobalReference.data.player.ReturnInsentives_Show();
			});
		}
	}
	
	public override void Open()
	{
		base.Open();
		SwapFacebookText();

		Analytics.ResetAreaTimer();
		
		PlayWaterLoopSFX();
		
		RenderMapGifts();
	}
	
	public override void Opened()
	{	
		base.Opened();
		
		// && binds tighter than ||, so the flag is true after a game over with a run of at least
		// 300 or any dive, or whenever a bonus run finished; after a game over with
		// lastDistanceRun 250, no dives and no bonus run it is false.
		mapManager.Set(PlayGlobal.level.GetOpenMapAfterGameOver() && (GlobalReference.data.player.lastDistanceRun >= 300 || PlayGlobal.level.diveCount > 0) || PlayGlobal.bonusLevelManager.bonusRunCompleted, Events_Set_Delayed);
		
		// After a game over or bonus run the info panel animates in; the bonus flag is cleared
		// here so a later plain visit takes the other branch.
		if(PlayGlobal.level.GetOpenMapAfterGameOver() || PlayGlobal.bonusLevelManager.bonusRunCompleted)
		{
			MapInfoPanel_AnimateIn();
			PlayGlobal.bonusLevelManager.bonusRunCompleted = false;
		}
		else
		{
			this.GetComponent<Animation>().Play("Map Animation UI IN");
			mapInfoPanel.gameObject.SetActive(false);
			
			// The reward video incentive dialog opens on each plain visit while
			// rewardCostumeDialogShown stays false; nothing here sets it.
			if( GlobalReference.data.player.rewardCostumeDialogShown == false )
			{
				GlobalReference.dialogs.Open("REWARD VIDEO INCENTIVE");
			}
		}
		
		// Closed restores the speed to 1, and Close turns the background back on.
		PlayGlobal.characterManager.character.animator.speed			= 0;
		PlayGlobal.backgroundManager.gameObject.SetActive(false);
		
		GlobalReference.data.player.ReturnInsentives_Show();
	}
	
	public override void Close()
	{	
		base.Close();
		
		Analytics.mapViews++;
		// Reports the area timer converted to an int, with the launch count and this session's map
		// view count.
		Analytics.Submit_Event_WithValue("HUD/ NAVIGATION", "TimeSpent_Map", Convert.ToInt32(Analytics.GameAreaTimer),  "Session : " + GlobalReference.data.player.launchCount + "Visit: " + Analytics.mapViews);
		PlayGlobal.backgroundManager.gameObject.SetActive(true);
		int currentLevel = GlobalReference.levelManager.GetCurrentLevelIndex();	
		
		// The animator parameter is one-based: level index 2 sets Background to 3.
		PlayGlobal.backgroundManager.waterColorAnimator.SetInteger("Background", currentLevel + 1);
	
		
		StopWaterLoopSFX();
	}
	
	public override void Closed()
	{	
		base.Closed();
		
		// Only when the map requested a game start does closing lead on: players past the first
		// tutorial phase get BOOSTERS, others the WELCOME dialog.
		if( PlayGlobal.mapPlayer.GetStartGame() == true )
		{
			if( PlayGlobal.tutorialManager.completedFirstPhase == true )
			{
				PlayGlobal.dialogs.Open("BOOSTERS");
			}
			else
			{
				ShowTutorialIntro();
			}
			
			PlayGlobal.backgroundManager.HandleBGTextures(false);
		}
		
		PlayGlobal.currencyAndDistances.distanceRan = GlobalReference.data.player.totalDistanceRun;
		PlayGlobal.characterManager.character.animator.speed				= 1;
		
		// Cleared so the next open takes the plain-visit branch in Opened unless a new game over
		// sets it again.
		PlayGlobal.level.SetOpenMapAfterGameOver(false);
		Resources.UnloadUnusedAssets();
	}
	
	private void ResetCharacter()
	{
		if(PlayGlobal.characterManager != null && PlayGlobal.characterManager.character != null)
		{
			PlayGlobal.characterManager.character.animator.speed = 1;
			
			// Can't use Global.Reset(transform) becuase it's setting local scale to 1 which then ruins the animation
			PlayGlobal.characterManager.character.pivotTransfrom.localPosition = Vector3.zero;
			PlayGlobal.characterManager.character.pivotTransfrom.localEulerAngles = new Vector3(0, 0, 180);
		}
	}
	
	private void ShowTutorialIntro()
	{
		GlobalReference.dialogs.Open("WELCOME");
	}
	
	private void DestroyExistingNotificationBanners()
	{
		PlayGlobal.GameNotificationManager.ResetEventQeue();
		PlayGlobal.GameNotificationManager.DestroyExistingBanner();
	}

	private void PlayWaterLoopSFX()
	{
		// Skipped when already playing, so reopening the map does not restart the loop.
		if( waterPlayer.playing == false )
			waterPlayer.Play(0.0f);
	}

	private void StopWaterLoopSFX()
	{
		waterPlayer.Fade(1.0f, new Range(1.0f, 0.0f), (AudioPlayer pPlayer)=>{
			pPlayer.Stop();
		});
	}
	
	
	
	public void RenderMapGifts()
	{
		GlobalReference.data.player.lifeTimeRewardViews++;
		for(int i = 0 ; i<giftObjects.Count; i++)
		{
			giftObjects[i].InstantiateRewardsObject();
			// Each gift gets its index as state, e.g. the third controller receives 2.
			giftObjects[i].SetState(i);
		}
	}
	
	private void CloseDialog()
	{
		// Escape closes the map only when no coin currency store is open over it; the caller
		// argument is unused, so null is passed.
		if (PlayGlobal.ui.coinCurrency.currencyStore == null)
			Event_Button_Close(null);
	}
	
	private void EnableBackButton()
	{
		InputManager.Keys_Add(KeyCode.Escape, null, CloseDialog);
	}
	
	private void DisableBackButton()
	{
		InputManager.Keys_Remove(KeyCode.Escape, null, CloseDialog);
	}
	
	/* Events -----------------------------------------------------------------------------------*/
	
	void Events_Set_Delayed()
	{
		// Runs when mapManager.Set in Opened invokes its callback, not on Open, so the base wiring
		// and these handlers become live only then; Events_Clear detaches the same set.
		base.Events_Set();

		
		buttonClose				.__released		+= Event_Button_Close;
		buttonStore				.__released		+= Event_Button_Store;
		buttonFacebook			.__released		+= Event_Button_FB;
		buttonReplay			.__released		+= Event_Button_Replay;
		buttonLeaderboards		.__released		+= Event_Button_LeaderBoards;
		buttonPlay				.__released		+= this.Event_StartGame;

		FacebookManager.sessionOpenedEvent 		+= this.SwapFacebookText;
		
		EventManager.AddListener("FB_FriendsList_Complete", FBFriendsListPopulated);

		EnableBackButton();
	}
	
	protected override void Events_Clear()
	{
		base.Events_Clear();
		
		buttonClose				.__released		-= Event_Button_Close;
		buttonStore				.__released		-= Event_Button_Store;
		buttonFacebook			.__released		-= Event_Button_FB;
		buttonReplay			.__released		-= Event_Button_Replay;
		buttonLeaderboards		.__released		-= Event_Button_LeaderBoards;
		buttonPlay				.__released		-= Event_StartGame;

		FacebookManager.sessionOpenedEvent -= this.SwapFacebookText;
		
		
		EventManager.RemoveListener("FB_FriendsList_Complete", FBFriendsListPopulated);

		
		DisableBackButton();
	}

	private void Event_StartGame(GameObject pCaller)
	{

			PlayGlobal.mapPlayer.Start_Game();
			DestroyExistingNotificationBanners();

	}

	private void Event_Button_Store(GameObject pCaller)
	{
		DestroyExistingNotificationBanners();
		GlobalDialogs_Transition transitionDialog	= GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition;
		transitionDialog.SetStoreBackPath("MAP");
		Analytics.Submit_Event_WithoutValue("HUD/ NAVIGATION", "Nav/StoreSelected", "Map");
	}

	private void Event_Button_FB(GameObject pCaller)
	{
		if( GlobalReference.internetAvailable == true )
		{
			bool sessionValid = FacebookCombo.isSessionValid();			
			// With a valid session the button invites friends and counts a connect selection;
			// without one it starts a login and counts a disconnect selection.
			if( sessionValid == true )
			{
				FaceBookScorePostManager.instance.InviteToFacebook();

				Analytics.facebookConnectSelected++;
				Analytics.Submit_Event_WithoutValue("HUD/ NAVIGATION", "Nav / FacebookConnectSelected", " Session # " + GlobalReference.data.player.launchCount + " Visit # " +Analytics.facebookConnectSelected);

			}
			else
			{
				FaceBookScorePostManager.instance.LogInToFacebook();
				Analytics.facebookDisconnectSelected++;
				Analytics.Submit_Event_WithoutValue("HUD/ NAVIGATION", "Nav / FacebookDisconnectSelected", " Session # " + GlobalReference.data.player.launchCount+ " Visit # " + Analytics.facebookDisconnectSelected);
			}
		}
		else
		{
			GlobalReference.dialogs.Open("NO_INTERNET");
		}
	}
	
	private void Event_Button_Replay(GameObject pCaller)
	{
		if(GlobalReference.internetAvailable == true)
		{	
			Everyplay.ShowSharingModal();
			Analytics.ReplayViewsThisSession++;
			Analytics.Submit_Event_WithoutValue("HUD/ NAVIGATION", "Nav / Game Replay Viewed", Analytics.ReplayViewsThisSession.ToString());
		}
		else
		{
			GlobalReference.dialogs.Open("NO_INTERNET");
		}
	}
	
	private void Event_Button_LeaderBoards(GameObject pCaller)
	{
		if(GlobalReference.internetAvailable == true)
		{
			GlobalReference.gameServices.Leaderboards_Show();
		}
		else
		{
			GlobalReference.dialogs.Open("NO_INTERNET");
		}
	}
	
	private void Event_Button_Close(GameObject pCaller)
	{
		DestroyExistingNotificationBanners();
		
		// Progress is saved and the character pivot reset before the transition to MAIN MENU
		// begins.
		GlobalReference.data.Save();
		ResetCharacter();
		GlobalDialogs_Transition transitionDialog	= GlobalReference.dialogs.Open("GLOBAL TRANSITION") as GlobalDialogs_Transition;
		transitionDialog.Set("MAIN MENU", "MAP", false, false);
		PlayGlobal.ui.GetComponent<Animation>().Play("UI Main Out");
	}
	
	public void SwapFacebookText()
	{
		// Called on Open and on sessionOpenedEvent, so the label follows the session state: SHARE
		// APP when valid, CONNECT otherwise.
		if (FacebookCombo.isSessionValid())
			fbBtnText.text = "SHARE APP";
		else
			fbBtnText.text = "CONNECT";
	}

	private void FBFriendsListPopulated(object pObject)
	{
		mapManager.ShowFriendsProgress();
		Debug.Log("CALLBACKKKKKKKKKKK");
	}
	
	private void MapInfoPanel_AnimateIn()
	{
		mapInfoPanel.GetComponent<Animation>().Play();
		
		GlobalReference.audio.PlayClip("GAME OVER IN", "SFX");
	}
	
	
}
