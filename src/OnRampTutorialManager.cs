/*
 * Tracks the intro tutorial during a run. The first phase completes once the level is playing and
 * the distance reaches firstPhaseDistance; this saves the player flag and notifies the
 * collectibles manager. At start and on reset, the saved flags are read back and the breath meter
 * is set to normal or tutorial, depending on whether the underwater tutorial is done.
 */
using UnityEngine;

public class OnRampTutorialManager : MonoBehaviour
{
	public float firstPhaseDistance = 100f;

	[HideInInspector]
	public bool completedFirstPhase;

	private void Awake()
	{
		PlayGlobal.tutorialManager = this;
	}

	private void Start()
	{
		WasTutorialCompleted();
	}

	private void Update()
	{
		// Checked every frame, but it fires once because completedFirstPhase stays true until it
		// is reset.
		if (!completedFirstPhase && PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing && PlayGlobal.level.distance >= firstPhaseDistance)
		{
			CompleteFirstPhase();
		}
	}

	public void WasTutorialCompleted()
	{
		completedFirstPhase = GlobalReference.data.player.gameIntroTutorialComplete;

		if (GlobalReference.data.player.underwaterTutorialComplete)
		{
			PlayGlobal.level.SetNormalBreathMeter();
		}
		else
		{
			PlayGlobal.level.SetTutorialBreathMeter();
		}
	}

	public void ResetFirstTutorialPhase()
	{
		// Restores only the in-memory flag from saved data and leaves the breath meter as it is.
		completedFirstPhase = GlobalReference.data.player.gameIntroTutorialComplete;
	}

	public void ResetTutorial()
	{
		// Both saved flags are cleared and saved before being read back, so the tutorial breath
		// meter is chosen again.
		GlobalReference.data.player.gameIntroTutorialComplete = false;
		GlobalReference.data.player.underwaterTutorialComplete = false;
		GlobalReference.data.Save();

		WasTutorialCompleted();
	}

	private void CompleteFirstPhase()
	{
		completedFirstPhase = true;

		GlobalReference.data.player.gameIntroTutorialComplete = true;
		PlayGlobal.collectiblesManager.CompletedTutorialOnRamp();
		GlobalReference.data.Save();
	}
}
