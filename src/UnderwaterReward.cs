/*
 * A spawned reward pickup that destroys itself after lifeSpam seconds. Set, called by the reward
 * manager right after instantiation, rolls an amount and scales it by the reward manager's
 * multiplier. Coins are credited at once with a particle burst, while a pelt flies toward the UI
 * pelt target and credits premium currency on arrival.
 */
using UnityEngine;

public class UnderwaterReward : MonoBehaviour 
{
	public float lifeSpam = 1.5f;
	
	public ParticleSystem 		rewardTaggedFX;
	public ParticleSystem 		rewardCoinFX;
	[HideInInspector] public ParticleSystem 		premiumRewardParticle;
	
	private DataRewardUnderwater oData;
	private int rewardCount;		// Random number generated inrange and retrieved from data
	private int rewardMultiplier = 1; 	// Collecting FISH
	
	private float lifeSpamTimer;
	
	private Vector3 targetScale;
	private bool updatePosition;
	
	
	private void Awake()
	{		
		if((PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun || // Don't use it in bonus run
			
		   PlayGlobal.level.currentGameState == PlayLevel.GameState.Playing) && // Don't use by accident during game
		   premiumRewardParticle != null) 
		{
			premiumRewardParticle.gameObject.SetActive(false);
		}
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
		UpdateLifeSpam();
		
		if(updatePosition) 
			UpdatePosition();
	}
	
	public void Set(DataRewardUnderwater xData)
	{
		oData = xData;

		// Integer Random.Range excludes its maximum; a range of 2 to 5 gives 2 to 4, which becomes
		// 6 to 12 with a multiplier of 3.
		rewardCount = Random.Range((int)oData.rewardRange.min, (int)oData.rewardRange.max);
        rewardCount *= PlayGlobal.underwaterGameManager.rewardmanager.GetRewrdMultiplier();

		if(oData.type == DataRewardUnderwater.Type.Coin)
		{
			// A zero count, e.g. from a multiplier of 0, credits nothing and plays no effect.
			if(rewardCount > 0)
			{
				rewardCoinFX.maxParticles = rewardCount;
				rewardTaggedFX.Play();

				Analytics.underWaterCoins += rewardCount;
				PlayGlobal.level.coinsGathered += rewardCount;
				EventManager.Get("UI UPDATE CURRENCY").Call(true);
			}
		}
		else if(oData.type == DataRewardUnderwater.Type.Pelt)
		{
			// A pelt is always worth exactly one, whatever was rolled.
			rewardCount = 1;
			if(rewardCount > 0)
			{
				updatePosition = true;
				targetScale = new Vector3(50f,50f,1f);
			}
		}
	}
	
	public void SetRewardMultiplier(int xMultiplier)
	{
		rewardMultiplier = xMultiplier;
	}
	
	private void UpdateLifeSpam()
	{
		lifeSpamTimer += Time.deltaTime;
		// Runs before UpdatePosition, so a pelt that has not reached its target within lifeSpam is
		// destroyed without being credited.
		if(lifeSpamTimer >= lifeSpam)
		{
			Reward();
			lifeSpamTimer = 0;
		}
	}
	
	private void UpdatePosition()
	{
		if(Vector3.Distance(transform.position, PlayGlobal.ui.PeltFXEndTarget.position) > 1)
		{
			// Vector3.Lerp clamps t to 1, so after one second of life the pelt lands on the
			// target; with lifeSpam at 1.5 the scale step also clamps and jumps straight to
			// targetScale.
			transform.localPosition = Vector3.Lerp(transform.position, PlayGlobal.ui.PeltFXEndTarget.position, lifeSpamTimer);
			transform.localScale = Vector3.Lerp(transform.localScale, targetScale, lifeSpam);
		}
		else
		{
			PlayGlobal.level.premiumGathered += rewardCount;
			
			GlobalReference.objectivesManager.CheckForPremiumObjective(rewardCount);
			
			PlayGlobal.ui.premiumCurrencyLabel.text = PlayGlobal.level.premiumGathered.ToString("0");
			Reward();
		}
	}
	
	//Reward
	//
	private void Reward()
	{
		Destroy(this.gameObject);
	}
}
