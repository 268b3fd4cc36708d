/*
 * Drives a driller's two looping drill sounds and its one-shot clips. Start binds two FISH-channel
 * players to this object and loads the active and moving loops once. The private play and stop
 * methods only start, stop or resume those players, so Start must run before any of them. On
 * pause, whichever loops are playing are stopped and flagged, and unpausing resumes only the
 * flagged ones. OnDestroy unsubscribes and unbinds both players.
 */
using UnityEngine;

public class FishDrillerHelper : MonoBehaviour
{
	public Fish fish;

	private AudioPlayer drillActivePlayer;
	private AudioPlayer drillMovingPlayer;
	private AudioChannel drillerChannel1;
	private AudioChannel drillerChannel2;

	/// <summary>
	/// Record which loops the pause handler stopped, so that unpausing resumes exactly those.
	/// </summary>
	private bool activeWasPlaying;
	private bool movingWasPlaying;

	private void Start ()
	{
		Events_Set();
		drillerChannel1 = GlobalReference.audio.GetChannel("FISH");
		drillerChannel2 = GlobalReference.audio.GetChannel("FISH");
		drillActivePlayer = drillerChannel1.Bind(gameObject);
		drillMovingPlayer = drillerChannel2.Bind(gameObject);
		AudioPlayerClip active = GlobalReference.audio.GetClip("FISH DRILLER DRILL ACTIVE LOOP");
		AudioPlayerClip moving = GlobalReference.audio.GetClip("FISH DRILLER DRILL MOVING LOOP");
		drillActivePlayer.Load(active.clip, true);
		drillMovingPlayer.Load(moving.clip, true);
	}

	private void OnDestroy ()
	{
		Events_Clear();

		if (drillActivePlayer != null)
		{
			drillActivePlayer.Unbind();
			drillActivePlayer = null;
		}
		if (drillMovingPlayer != null)
		{
			drillMovingPlayer.Unbind();
			drillMovingPlayer = null;
		}
	}

	/// <summary>
	/// Fires "Outro" on the owning fish's main animator, not on a driller-specific one.
	/// </summary>
	private void SetOutroAnimation ()
	{
		fish.animator.SetTrigger("Outro");
	}

	private void PlayDrillDeploySFX ()
	{
		GlobalReference.audio.PlayClip("FISH DRILLER DRILL DEPLOY", "FISH");
	}

	private void PlayDrillStartSFX ()
	{
		GlobalReference.audio.PlayClip("FISH DRILLER DRILL START", "FISH");
	}

	private void PlayDrillActiveSFX ()
	{
		// The guard keeps a running loop from restarting from the beginning.
		if (!drillActivePlayer.playing)
		{
			drillActivePlayer.Play();
		}

		// Starting the active drill also makes sure the moving loop is running.
		PlayDrillMovingSFX();
	}

	/// <summary>
	/// Stops the active loop and plays the drill stop clip in its place.
	/// </summary>
	private void StopDrillActiveSFX ()
	{
		drillActivePlayer.Stop();

		PlayDrillStopSFX();
	}

	private void PlayDrillStopSFX ()
	{
		GlobalReference.audio.PlayClip("FISH DRILLER DRILL STOP", "FISH");
	}
	
	private void PlayDrillRetractSFX ()
	{
		GlobalReference.audio.PlayClip("FISH DRILLER DRILL RETRACT", "FISH");
	}

	private void PlayDrillMovingSFX ()
	{
		if (!drillMovingPlayer.playing)
		{
			drillMovingPlayer.Play();
		}
	}

	/// <summary>
	/// Stops the moving loop and plays the retract clip in its place.
	/// </summary>
	private void StopDrillMovingSFX ()
	{
		drillMovingPlayer.Stop();
		PlayDrillRetractSFX();
	}

	private void Events_Set ()
	{
		EventManager.AddListener("Scene_Paused",  Event_Paused);
	}

	private void Events_Clear ()
	{
		EventManager.RemoveListener("Scene_Paused",  Event_Paused);
	}
	
	private void Event_Paused (object pParam)
	{
		bool isPaused = (bool)pParam;
		if (isPaused)
		{
			if (drillActivePlayer.playing)
			{
				activeWasPlaying = true;
				drillActivePlayer.Stop();
			}

			if (drillMovingPlayer.playing)
			{
				movingWasPlaying = true;
				drillMovingPlayer.Stop();
			}
		}
		else
		{
			// Each flag is cleared as its loop resumes, so a repeated unpause does nothing.
			if (activeWasPlaying)
			{
				activeWasPlaying = false;
				drillActivePlayer.Resume();
			}
				
			if (movingWasPlaying)
			{
				movingWasPlaying = false;
				drillMovingPlayer.Resume();
			}
		}
	}
}
