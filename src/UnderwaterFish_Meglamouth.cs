/*
 * Boss fish that runs the slash minigame. Once AnimationInComplete has set ready, StartMinigame
 * freezes its clip, slows the other fish, switches to MiniGame and shows a vignette. Each MiniGame
 * frame advances lerpvalue and moves the fish toward MINIGAME_OVER_X times its scale sign. At 0.9
 * the minigame ends, the slash count is reported and the fish is destroyed. Each slash stuns it,
 * and a premium reward drops after a random number of slashes.
 */
using UnityEngine;

public class UnderwaterFish_Meglamouth : UnderwaterFish
{
	private const float MINIGAME_OVER_X = 800;
	private const float MINIGAME_OVER_IN_X = 270;
	
	public Range premiumDropSlashRange;

	private Transform meglamouthContentTransform;
	private Vector3 meglamouthContentPosition;
	private bool transitionStarted;
	
	private int positionMultiplier;
	
	[HideInInspector]
	public bool taggable = true;
	
	private bool stunned;
	private bool ready;
	private float origYPosition;

	private int slashCount;
	private int premiumDropSlash;
	
	public int slashes;
	
	private float lerpvalue;
	private float stunTime;
	private float stunTimer = 0.5f;
	
	private bool gamePaused;
	
	public string[] impactSFXVariations = new string[5];	
	
	void Start()
	{
		// The float range is truncated, so 4.7 becomes 4.
		premiumDropSlash = (int)Random.Range(premiumDropSlashRange.min,premiumDropSlashRange.max);
		
		meglamouthContentTransform = content.transform;
		// The scale x is cast to int, so a scale of -1 gives a target of -800 instead of 800.
		positionMultiplier = (int)base.transform.localScale.x;
		origYPosition = content.transform.localPosition.y;
		
		EventManager.AddListener("Scene_Paused", Event_Paused);
	}
	
	void Update()
	{
		if(PlayGlobal.underwaterGameManager.underWaterGameState == UnderwaterGameManager.UnderWaterGameState.MiniGame &&
			!gamePaused)
		{
			MiniGameHandler();
		}
	}
	
	void OnDestroy()
	{	
		// Whichever way the fish goes, destroying it restores the Standard state and normal fish
		// speed.
		PlayGlobal.underwaterGameManager.underWaterGameState = UnderwaterGameManager.UnderWaterGameState.Standard;
		PlayGlobal.underwaterGameManager.obstacleManager.SetFishSpeed(false);
		
		EventManager.RemoveListener("Scene_Paused", Event_Paused);
	}
	
	private void Event_Paused(object pParam)
	{
		gamePaused = (bool)pParam;
		if(gamePaused)
		{
			SetAnimationSpeed(0);
		}
		else
		{
			// Resuming sets the speed to 1, not the speed the clip had before the pause.
			SetAnimationSpeed(1);
		}
	}
	
	private void AnimateFishIn()
	{
		if(!transitionStarted)
		{
			transitionStarted = true;
			
			SetAnimationSpeed(0);
			
			PlayGlobal.underwaterGameManager.obstacleManager.SetFishSpeed(true);
		}
	}
	
	public void StartMinigame()
	{
		if(ready)
		{
			SetAnimationSpeed(0);
			
			PlayGlobal.underwaterGameManager.obstacleManager.SetFishSpeed(true);
			
			PlayGlobal.underwaterGameManager.underWaterGameState = UnderwaterGameManager.UnderWaterGameState.MiniGame;
			
			PlayGlobal.underwaterGameManager.obstacleManager.EnableMiniGameVignette(true);
		}
	}
	
	private void MiniGameHandler()
	{
		if(!stunned)
		{
			// Unstunned, progress grows by 0.5 per second, so it reaches 0.9 after 1.8 s.
			lerpvalue += Time.deltaTime *stunTimer;
		}
		else
		{//if stuned
			stunTime += Time.deltaTime;
			// A stun freezes progress for 0.5 s and then adds 0.05 at once. Slashes that keep
			// coming keep it frozen, because stunned is set again on each slash.
			if(stunTime >= stunTimer)
			{
				stunTime = 0;
				lerpvalue += stunTimer/10f;
				stunned = false;
			}
		}
		
		if(lerpvalue < 0.9)
		{
			float posX = TweenHelper.Ease_Linear(0, MINIGAME_OVER_X*positionMultiplier, lerpvalue);
			float posY = TweenHelper.Ease_Linear(0, origYPosition, lerpvalue);
			base.transform.position = new Vector3(posX,posY,base.transform.position.z);
			
		}
		else
		{
			
			PlayGlobal.underwaterGameManager.underWaterGameState = UnderwaterGameManager.UnderWaterGameState.Standard;
			PlayGlobal.underwaterGameManager.obstacleManager.EnableMiniGameVignette(false);
			PlayGlobal.underwaterGameManager.obstacleManager.SetFishSpeed(false);
			Analytics.Submit_Event_WithValue("PLAY", "Underwater Meglamouth Swipes", slashes, slashes.ToString());
			Destroy(base.gameObject);
		}
	}
	
	public void Slash()
	{
		stunned = true;
		if(PlayGlobal.underwaterGameManager.underWaterGameState == UnderwaterGameManager.UnderWaterGameState.MiniGame)
		{
			int sfxRandomIndex = Random.Range(0, impactSFXVariations.Length);
			GlobalReference.audio.PlayClip(impactSFXVariations[sfxRandomIndex], "MEGLAMOUTH");
			
			slashCount++;
			slashes++;
			PlayGlobal.gameCamera.ShakeForSeconds(.1f);
			collectTaggedFX.Play();
		}
		// slashCount only grows in MiniGame. After a drop, the next threshold is rolled again from
		// premiumDropSlashRange.
		if(slashCount >= premiumDropSlash)
		{
			slashCount = 0;
			DropPremiumReward();
		}
	}
	
	private void Flee()
	{
		taggable = false;
	}
	
	private void AnimationInComplete()
	{
		// StartMinigame does nothing until this flag is set.
		ready = true;
	}
	
	private void Kill()
	{
		Analytics.Submit_Event_WithValue("PLAY", "Underwater Meglamouth Swipes", slashes, slashes.ToString());
		Destroy(gameObject);
	}
	
	private void DropPremiumReward()
	{
		DropPremiumCurrecy();
		premiumDropSlash = (int)Random.Range(premiumDropSlashRange.min,premiumDropSlashRange.max);
	}
	
}
