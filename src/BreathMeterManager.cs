using UnityEngine;
/// <summary>
/// Drives the breath meter bar and gates the dive button. A dive is only allowed once breath
/// reaches exactly 100.
/// </summary>
public class BreathMeterManager : MonoBehaviour
{
	public GameUIButtonScaleDown diveButton;
	public tk2dTiledSprite breathMeterIndicator;
	public GameObject filledIndicator;
	private bool breathFull;
	private Vector2 breathMeterScale;
	private float scaleWhenFull = 531f;
	private bool underwaterTutorialComplete;
	private bool dialogOpened;
	void Awake ()
	{
		// Starts almost empty: width 1, height 46. Only x changes after this.
		breathMeterScale = new Vector2(1,46);
		breathMeterIndicator.dimensions = breathMeterScale;
		underwaterTutorialComplete = GlobalReference.data.player.underwaterTutorialComplete;
	}
	
	void Start ()
	{
		Events_Set ();
	}
	
	void OnDestroy()
	{
		Events_Clear ();
	}
	
	public void SetBreathMeter(float xBreath)
	{
		// Before the underwater tutorial is done, the first full meter opens the dive prompt and
		// forces the dive. dialogOpened keeps later calls at 100 from reopening it.
		if(!underwaterTutorialComplete && xBreath == 100f && !dialogOpened)
		{
			breathFull = true;
			PlayGlobal.dialogs.Open("DIVE PROMPT");
			dialogOpened = true;
			GlobalReference.objectivesManager.CheckForDiveObjective();
			// trigger the dive animation, the player is waiting in midair if you can't do this
			PlayGlobal.characterManager.character.animator.SetTrigger("Dive");
			GlobalReference.data.player.achievement_Dive_Count++;
		}
		else if(xBreath == 100f)
		{
			breathFull = true;
		}
		else
		{
			breathFull = false;
			// Maps 0-100 onto 0-scaleWhenFull, e.g. 50 gives 265.5 + 0.001. The offset keeps the
			// width above zero at 0 breath.
			breathMeterScale.x = ((xBreath/100)*scaleWhenFull)+0.001f;//where 531 is our max dimension for the breathmeter
			breathMeterIndicator.dimensions = breathMeterScale;
		}
		// update the filled animator filled
		if(filledIndicator.activeSelf != breathFull)
			filledIndicator.SetActive(breathFull);
		
	}
	
	public void SetUnderatewTutorialBool()
	{
		underwaterTutorialComplete = true;
	}
	
	void Events_Set()
	{
		diveButton.__released += Event_Dive;
	}
	
	void Events_Clear()
	{
		diveButton.__released -= Event_Dive;
	}
	
	void Event_Dive(GameObject pCaller)
	{
		// The dive only starts while the meter is full, in normal play, with no specific obstacle
		// spawn and no background transition running.
		if(breathFull && 
			PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing  && 
			!PlayGlobal.obstacleManager.spawnSpecific &&
			!PlayGlobal.backgroundManager.transititonStarted)
		{
			
			// trigger the dive animation
			PlayGlobal.characterManager.character.animator.SetTrigger("Dive");
			
			GlobalReference.objectivesManager.CheckForDiveObjective();
			//initiater the go under water will toggle all the necessary flags for the specific underwater event to run
			PlayGlobal.level.currentGameState = PlayLevel.GameState.DiveUnder;
			
			//empty the meter
			filledIndicator.SetActive(false);
			breathFull = false;

			//update the fish layer in obstacle manager for background colors
			PlayGlobal.underwaterGameManager.obstacleManager.SetObstacleVariables();
			
			PlayGlobal.underwaterGameManager.SpawnMeglamouthHandler();
			
		}
	}
}
