/*
 * Base behaviour for underwater fish. Set picks a random scale, speed and swim clip, and
 * subscribes to pausing. Tagging puts the fish in the obstacle manager's tagged list. CatchTagged
 * hides the art, plays effects, drops a reward, removes the collider and schedules destruction
 * five seconds later. OnDestroy cancels that wait, takes the fish off the manager's list and
 * unsubscribes.
 */
using UnityEngine;

public class UnderwaterFish : MonoBehaviour
{
	public enum Type
	{
		Fish,
		Fish_Electra,
		Meglamouth
	}
	
	public Type type;
	public GameObject unMarkedGO;
	public GameObject markedGO;
	public GameObject content;
	public ParticleSystem collectTaggedFX;
	
	public string[] aniamtionNames;
	
	private bool tagged;
	[HideInInspector]
	public bool markedToCatch;
		
	// speed variable
	private float fishSpeed;
	// animation name, used to sample the animation
	private string animationName;
	// local 
	private Animation _animation;
	private Collider _collider;
	private Global.WaitItem waitHandle;
	
	
	//construction
	protected virtual void Awake()
	{
		_animation = GetComponent<Animation>();
		_collider = content.GetComponent<Collider>();
	}
	
	void OnDestroy ()
	{
		// Removing the wait keeps DelayedDesrtoy from being called for a fish already destroyed
		// some other way.
		Global.instance.Wait_Remove(waitHandle);
		PlayGlobal.underwaterGameManager.obstacleManager.RemoveFromAllFishList(this);
		Events_Clear();
		
	}
	
	public void Set ()
	{
		
		if(markedGO != null)
		{
			markedGO.SetActive(tagged);
		}

		// This gives each fish a uniform scale between 0.8 and 1.2.
		float scale = 1 + Random.Range(-0.2f, 0.2f);
		content.transform.localScale = new Vector3(scale, scale, scale);
		
		float speed = 0;
		// Every type other than Fish, Meglamouth included, uses the Electra speed range.
		if(type == Type.Fish)
		{
			speed = Random.Range(PlayGlobal.level.balancing.underwaterFishSpeed.min, PlayGlobal.level.balancing.underwaterFishSpeed.max);
		}
		else // electra
		{
			speed = Random.Range(PlayGlobal.level.balancing.underwaterFishSpeed_Electra.min, PlayGlobal.level.balancing.underwaterFishSpeed_Electra.max);
		}
		
		fishSpeed = speed;
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to Length -
		// 1.
		int animationSelection = Random.Range(0, aniamtionNames.Length);
		//if in minigame
		if(PlayGlobal.underwaterGameManager.underWaterGameState == UnderwaterGameManager.UnderWaterGameState.MiniGame)
		{
			// During the minigame the clip is slowed: a speed of 2 with minigameAnimationSpeed 0.5
			// plays at 1.
			_animation[aniamtionNames[animationSelection]].speed = speed * PlayGlobal.level.balancing.minigameAnimationSpeed;
		}
		else
		{
			_animation[aniamtionNames[animationSelection]].speed = speed;
		}
		
		_animation.Play(aniamtionNames[animationSelection]);
		// The name is kept so that pausing and SetAnimationSpeed change the same clip later.
		animationName = aniamtionNames[animationSelection];
		
		Events_Set();
	}
	
	public void SetMeglaMouth()
	{
		_animation.Play("FishSwim_Meglamouth_In");
	}
	
	public void Tagged(bool pTagged)
	{
		// The fish is added to the list whenever it is not yet tagged and not being caught,
		// whatever value pTagged has.
		if(!tagged && !markedToCatch)
		{
			PlayGlobal.underwaterGameManager.obstacleManager.AddToTAggedList(this);
		}
		
		if(!markedToCatch)
		{
			markedGO.SetActive(pTagged);
		}
		
		tagged = pTagged;
	}
	
	public bool GetTaggedValue()
	{
		return tagged;
	}
	
	public void KillAndUpdateTagged(bool killFish = true)
	{
		// Losing a tagged fish cancels the whole tagging input and clears every tagged fish, not
		// only this one.
		if(tagged)
		{
			PlayGlobal.underwaterGameManager.inputManager.state = UnderwaterInputManager.State.TaggingCanceled;
			PlayGlobal.underwaterGameManager.obstacleManager.ClearTagged();
		}
		if(killFish)
			Destroy( gameObject );
	}
	
	public void CatchTagged()
	{
		if( gameObject != null )
		{
			DisableArtGOs();
			if(collectTaggedFX != null)
				collectTaggedFX.Play();
			DroppReward();
			
			// Once marked, later Tagged calls no longer touch the marker, and the Electra subclass
			// stops shocking.
			markedToCatch = true;
			Object.DestroyObject(_collider);
			_animation.Stop();
			
			waitHandle = Global.instance.Wait(5, DelayedDesrtoy);
		}		
	}
	
	public void DropPremiumCurrecy()
	{
		PlayGlobal.underwaterGameManager.rewardmanager.CreateReward(content.transform.position, true);
	}
	
	private void DisableArtGOs()
	{
		if(unMarkedGO != null)
		{
			unMarkedGO.SetActive(false);
		}
		if(markedGO != null)
		{
			markedGO.SetActive(false);
		}
		
	}
	
	private void DroppReward()
	{
			PlayGlobal.underwaterGameManager.rewardmanager.CreateReward(content.transform.position);
	}
	
	private void DelayedDesrtoy()
	{
		Destroy( gameObject );
	}
	
	public void ResetTaggedState()
	{
		tagged = false;
	}
	
	private bool GetTaggedState()
	{
		return tagged;
	}
	
	//pausing
	private void Events_Set ()
	{
		//pause 
		EventManager.AddListener("Scene_Paused", Event_Paused);
		
	}
	
	private void Events_Clear()
	{
		EventManager.RemoveListener("Scene_Paused", Event_Paused);
	}
	
	private void Event_Paused(object pParam)
	{
		bool paused = (bool)pParam;
		
		if(paused)
		{
			_animation[animationName].speed = 0;
		}
		else
		{
			// Resuming restores the base speed without the minigame factor.
			_animation[animationName].speed = fishSpeed;
		}
	}
	
	public void SetAnimationSpeed(bool slowDown)
	{
		if(slowDown)
		{
			_animation[animationName].speed = fishSpeed * PlayGlobal.level.balancing.minigameAnimationSpeed;
		}
		else
		{
			_animation[animationName].speed = fishSpeed;
		}
	}
	
	/// <summary>
	/// This overload only sets the meglamouth entry clip, whatever clip the fish is playing.
	/// </summary>
	public void SetAnimationSpeed(float pSpeed)
	{
		_animation["FishSwim_Meglamouth_In"].speed = pSpeed;
	}
}
