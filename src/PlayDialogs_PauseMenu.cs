/*
 * Pause dialog that opens the DYNAMIC OBJECTIVES dialog alongside itself and closes it along with
 * itself. Resume, Restart and Home only record intent in restartGame or leaveGame and then close;
 * Closed acts on those flags once closing is done, treating bonus runs apart from normal runs.
 */
using UnityEngine;

public class PlayDialogs_PauseMenu : Dialog
{
	public GameUIButtonScaleDown				buttonResume				=	null;
	public GameUIButtonScaleDown				buttonRestart				=	null;
	public GameUIButtonScaleDown				buttonHome					=	null;
	
	private PlayDialogs_DynamicObjectives 		objectivesDialog			= null;
	private bool								restartGame					= false;
	private bool								leaveGame					= false;
	
	public override void Open()
	{
		base.Open();
		
		// Turn off unnecessary buttons
		if( PlayGlobal.level.previousGameState == PlayLevel.GameState.BonusRun
				||	PlayGlobal.GameNotificationManager.unlockedCoinRun == true
				||	PlayGlobal.GameNotificationManager.unlockedNewLevel == true )
		{
			// Restart is hidden during a bonus run or when a coin run or new level has just been
			// unlocked.
			buttonRestart.gameObject.SetActive(false);
		}
		
		objectivesDialog = PlayGlobal.dialogs.Open("DYNAMIC OBJECTIVES") as PlayDialogs_DynamicObjectives;
	}
	
	public override void Close()
	{
		base.Close();
		objectivesDialog.Close();
	}

	public override void Closed()
	{
		base.Closed();
		
		
		// Outside a bonus run, Resume leaves both flags false and nothing happens here; Restart
		// resets the level, underwater transition, leftover obstacles and background speed before
		// setting Playing; Home ends the run as GameOver.
		if( PlayGlobal.level.previousGameState != PlayLevel.GameState.BonusRun )
		{
			if( leaveGame == false )
			{
				if( restartGame == true )
				{
					
					PlayGlobal.level.ResetGame();
					PlayGlobal.underwaterGameManager.transitionManager.bgScalerAnim.SetBool("underwater", false);
					PlayGlobal.underwaterGameManager.obstacleManager.KillAllLefOvers();
					PlayGlobal.backgroundManager.SetAnimSpeed(1);
					
					PlayGlobal.level.currentGameState = PlayLevel.GameState.Playing;
				}
			}
			else
			{
				PlayGlobal.level.ClearGameOverWait();
				PlayGlobal.level.currentGameState = PlayLevel.GameState.GameOver;
			}
		}
		else if( leaveGame == true )
		{
			PlayGlobal.bonusLevelManager.BonusRunDeath();
		}
	}

	/* EVENT ------------------------------------------------------------------------------------------------------------*/
		
	protected override void Events_Set()
	{
		base.Events_Set();
		
		buttonResume				.__released		+= Event_Button_Resume;
		buttonRestart				.__released		+= Event_Button_Restart;
		buttonHome					.__released		+= Event_Button_Home;
	}

	protected override void Events_Clear()
	{
		base.Events_Clear();
		
		buttonResume				.__released		-= Event_Button_Resume;
		buttonRestart				.__released		-= Event_Button_Restart;
		buttonHome					.__released		-= Event_Button_Home;
	}
	
	private void Event_Button_Resume(GameObject pCaller)
	{
		Close();
	}

	private void Event_Button_Restart(GameObject pCaller)
	{
		restartGame							= true;
		// Pending reward notices are dropped for a restart, as they are when going home.
		PlayGlobal.rewardsManager.newRewardsAvailable = false;
		Close();
	}
	
	private void Event_Button_Home(GameObject pCaller)
	{
		//Force to home
		PlayGlobal.underwaterGameManager.transitionManager.homeButtonPressedWhileTransitioning = true;
		PlayGlobal.level.currentGameState	= PlayLevel.GameState.Idle;
		// previousGameState is kept as BonusRun when it was one, so Closed still takes its
		// bonus-run branch.
		if( PlayGlobal.level.previousGameState != PlayLevel.GameState.BonusRun )
		{
			PlayGlobal.level.previousGameState  = PlayLevel.GameState.Idle;
		}
		leaveGame							= true;
		PlayGlobal.rewardsManager.newRewardsAvailable = false;
		Close();
	}
}
