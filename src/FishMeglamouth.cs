/*
 * Meglamouth, a separate MonoBehaviour that is not a Fish subclass. Awake subscribes to pause
 * events. Start plays the above-water clip and keeps its player. Pausing freezes both animators
 * and stops the clip, and unpausing restores them. DestroyThis asks the meglamouth manager to
 * remove this instance.
 */
using UnityEngine;

public class FishMeglamouth : MonoBehaviour
{
	public Animator animator;
	public Animator meglamouthAnimator;

	private AudioPlayer theme;

	private void Awake ()
	{
		Events_Set();
	}

	private void Start ()
	{
		theme = GlobalReference.audio.PlayClip("FISH MEGLAMOUTH ABOVE WATER", "FISH");
	}

	private void OnDestroy ()
	{
		Events_Clear();
	}

	/// <summary>
	/// Removal goes through the manager, not a direct Destroy.
	/// </summary>
	private void DestroyThis ()
	{
		PlayGlobal.meglamouthManager.DestroySpecific(this);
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
			animator.speed = 0;
			meglamouthAnimator.speed = 0;

			// theme is set only in Start while the listener is added in Awake, so this relies on
			// no pause event arriving between the two.
			theme.Stop();
		}
		else
		{
			animator.speed = 1;
			meglamouthAnimator.speed = 1;

			theme.Resume();
		}
	}
}
