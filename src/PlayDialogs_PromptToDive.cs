/*
 * Dive prompt that plays the TUTORIAL DIVE IN clip on the BREATH METER channel when opened and
 * starts the dive once it has closed.
 */
using UnityEngine;

public class PlayDialogs_PromptToDive : Dialog
{
	public GameUIButtonScaleDown				buttonYes					= null;

	public override void Open()
	{
		base.Open();
		
		GlobalReference.audio.PlayClip("TUTORIAL DIVE IN", "BREATH METER");
	}
	
	public override void Closed()
	{
		base.Closed();
		
		// Obstacle variables are set before the state switches to DiveUnder, in Closed rather than
		// in the yes handler, so the dive follows however the dialog closes.
		PlayGlobal.underwaterGameManager.obstacleManager.SetObstacleVariables();
		PlayGlobal.level.currentGameState = PlayLevel.GameState.DiveUnder;
	}

	/* EVENT ------------------------------------------------------------------------------------------------------------*/
		
	protected override void Events_Set()
	{
		base.Events_Set();
		
		buttonYes					.__released		+= Event_Button_Yes;
	}

	protected override void Events_Clear()
	{
		base.Events_Clear();
		
		buttonYes					.__released		-= Event_Button_Yes;
	}
	
	private void Event_Button_Yes(GameObject pCaller)
	{
		Close();
	}
}
