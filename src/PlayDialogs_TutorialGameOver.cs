/*
 * Game-over dialog for the tutorial. Its retry button closes it, and Closed then resets the level,
 * sets up the jump intro and starts a new game, in that order.
 */
using UnityEngine;

public class PlayDialogs_TutorialGameOver : Dialog
{
	public GameUIButtonScaleDown buttonRetry;

	public override void Closed()
	{
		base.Closed();

		// The reset comes before the intro setup and start, so the new run begins from the cleared
		// state.
		PlayGlobal.level.ResetGame();
		PlayGlobal.level.SetCharacterJumpIntro();
		PlayGlobal.level.StartGame();
	}

	/* EVENT */

	protected override void Events_Set()
	{
		base.Events_Set();

		buttonRetry.__released += Event_Button_Retry;
	}

	protected override void Events_Clear()
	{
		base.Events_Clear();

		buttonRetry.__released -= Event_Button_Retry;
	}

	private void Event_Button_Retry(GameObject pCaller)
	{
		Close();
	}
}
