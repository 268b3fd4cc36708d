/*
 * Drives the dive-in and back-to-log transitions through a legacy Animation component.
 * StartDiveTransition plays "DiveUnderwater", flags the game manager to ease the character pose,
 * and counts the dive; StartBackToLogTransition plays "BackToLog" and stops the ambient track.
 * UpsideDown and RightsideUp show or hide the water and switch the background, while the two
 * completion methods set the level state. A scene pause event freezes both clips.
 */
using UnityEngine;

public class UnderwaterTransitionManager : MonoBehaviour
{
	public Animator bgScalerAnim;
	
	private AudioPlayer underwaterAmbientTrack;
	
	[HideInInspector] public bool homeButtonPressedWhileTransitioning;
	
	private void Start()
	{
		// Removed again in OnDestroy, so the handler does not outlive this object.
		EventManager.AddListener("Scene_Paused", Event_Paused);
	}

	private void OnDestroy()
	{
		Events_Clear();
	}

	private void TransitionDiveComplete()
	{
		// Before the tutorial is finished the level enters the tutorial state, which the game
		// manager's dive timer does not run in.
		if(GlobalReference.data.player.underwaterTutorialComplete)
		{
            PlayGlobal.level.currentGameState = PlayLevel.GameState.UnderWater;
		}
		else
		{
			PlayGlobal.level.currentGameState = PlayLevel.GameState.UnderwaterTutorial;
		}
		
		PlayAmbientUnderWaterAudio();
	}
	
	private void TransitionBackToLodComplete()
	{
		// A home press during the transition skips the return to Playing and consumes the flag.
		if(homeButtonPressedWhileTransitioning == false)
		{
			PlayGlobal.level.currentGameState = PlayLevel.GameState.Playing;
			PlayGlobal.characterManager.character.ActivateBoosters();

			GlobalReference.objectivesManager.CheckForDiveObjective();
		}
		else
		{
			homeButtonPressedWhileTransitioning = false;
		}
	}
	
	private void UpsideDown()
	{		
		homeButtonPressedWhileTransitioning = false;
		bgScalerAnim.SetBool("underwater", true);
		
		PlayGlobal.backgroundManager.SetAnimSpeed(0.25f);
		PlayGlobal.underwaterGameManager.water.SetActive(true);
		
		// Fish are placed ahead of time only once the tutorial is complete.
		if(GlobalReference.data.player.underwaterTutorialComplete)
		{
			PlayGlobal.underwaterGameManager.obstacleManager.PrepopulateInviromentWithFish();
		}
	}
	
	private void RightsideUp()
	{
		PlayGlobal.underwaterGameManager.water.SetActive(false);
		bgScalerAnim.SetBool("underwater", false);
		PlayGlobal.backgroundManager.SetAnimSpeed(1);
	}
	
	public void StartDiveTransition()
	{
		GlobalReference.audio.PlayClip("UNDERWATER TRANSITION IN", "SFX");
		GetComponent<Animation>().Play("DiveUnderwater");
		// Starts the game manager's pose easing, which runs for its reset threshold.
		PlayGlobal.underwaterGameManager.resetPosition = true;
		PlayGlobal.characterManager.character.DeactivateBoosters();
		
		Analytics.dive_Count ++; 
		GlobalReference.gameServices.Increment_Achievements_Progress_Diving(1);
		
		Analytics.Submit_Event_WithValue("PLAY", "UnderwaterStarted",Analytics.dive_Count,  Analytics.dive_Count.ToString());
	}
	
	public void StartBackToLogTransition()
	{
		GlobalReference.audio.PlayClip("UNDERWATER TRANSITION OUT", "SFX");
		StopAmbientUnderWaterAudio();
		GetComponent<Animation>().Play("BackToLog");
	}
	
	//Audio
	//
	private void PlayAmbientUnderWaterAudio()
	{
		underwaterAmbientTrack = GlobalReference.audio.PlayClip("UNDERWATER AMBIENT TRACK", "MUSIC");
	}
	
	private void StopAmbientUnderWaterAudio()
	{
		// Needs PlayAmbientUnderWaterAudio to have run first, since the player is only stored
		// there.
		underwaterAmbientTrack.Stop();
	}
	
	//Events
	//
	private void Events_Clear()
	{
		EventManager.RemoveListener("Scene_Paused", Event_Paused);
	}
	
	private void Event_Paused(object pParam)
	{
		// The event parameter must be a boxed bool; both clips are set to speed 0 or 1 whichever
		// one is playing.
		bool xPaused = (bool)pParam;
		
		if(xPaused)
		{
			GetComponent<Animation>()["BackToLog"].speed = 0;
			GetComponent<Animation>()["DiveUnderwater"].speed = 0;
		}
		else
		{
			GetComponent<Animation>()["BackToLog"].speed = 1;
			GetComponent<Animation>()["DiveUnderwater"].speed = 1;
		}
	}
}
