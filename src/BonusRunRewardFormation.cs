/*
 * Pauses and resumes this object's position tween when the Scene_Paused event fires; it subscribes
 * in Awake and unsubscribes on destroy.
 */
using UnityEngine;


public class BonusRunRewardFormation : MonoBehaviour
{
	public TweenerPosition tweener;
	
	void Awake()
	{
		tweener = GetComponent<TweenerPosition>();
		Events_Set();
	}
	
	void OnDestroy()
	{
		Events_Clear();
	}
	
	void Events_Set()
	{
		EventManager.AddListener("Scene_Paused", Event_Paused);
	}
	
	void Events_Clear()
	{
		EventManager.RemoveListener("Scene_Paused", Event_Paused);
	}
	
	void Event_Paused(object pParam)
	{
		// The event payload must be a boxed bool, or this cast throws.
		bool xPaused = (bool)pParam;

		if (xPaused == true) //pausing
		{
			if(tweener != null)
				tweener.active = false;
		}
		else //un-pausing
		{
			if(tweener != null)
				tweener.active = true;
		}
	}
}
