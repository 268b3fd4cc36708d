/*
 * Spawns, tracks and catches the fish of a dive. Awake loads one prefab per distinct resource name
 * found across all levels; SetObstacleVariables then picks a dive, reads its spawn rate and lane
 * chance, and builds a weighted obstacle pool, which must exist before SpawnFish runs. While the
 * level is underwater, Update spawns fish after random delays up to the dive's cap. Fish are
 * reported through AddToTAggedList, and CatchTaggedFish, called by the input manager when a drag
 * ends, turns the tagged count into a reward multiplier, objective progress and achievements.
 * KillAllLefOvers destroys every tracked fish when air runs out.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UnderwaterObstacleManager : MonoBehaviour 
{
	/// <summary>
	/// Vertical gap between the three spawn lanes, giving y of 0, 250 or 500.
	/// </summary>
	private const float spwnY = 250f;
	private const float pitchMultiplier = 2.5f;

	private const string fishBasePath			= "Obstacles/Underwater/";
	
	private const string meglamouthPath			= "Obstacles/Underwater/UnderwaterFish_Meglamouth_New";
	
	public List<DataUnderwaterObstaclesLevel> 		obstacles;

	public Transform 								fishContainer;
	public GameObject								vignette;
	
	public bool										debug;
	public TextMeshPro									debugTxt;

	/// <summary>
	/// Minimum seconds between tag sounds; fish tagged inside that window are still added but play
	/// no clip.
	/// </summary>
	public float audioTimerThreshold = 0.05f;

	// Balancing
	//
	private Range					spawnRate;
	private float spawnDelay;
	private float spawnTimer;
	private float chanceToSpawnZeroY; 

	// Demo Ordering 
	//
	private int levelIndex;
	private int diveIndex;
	
	// Fish
	//
	private Vector3 spawnPosition = Vector3.zero;
	private float spawnYposition;
	private float fishScale;
	private bool catchingStarted;
	private List<DataUnderwaterObstacle> obstaclePool = new List<DataUnderwaterObstacle>();
	private List<UnderwaterFish> taggegFish = new List<UnderwaterFish>();
	private List<UnderwaterFish> allFish = new List<UnderwaterFish>();
	private Dictionary<string, GameObject> fishSources = new Dictionary<string, GameObject>();
	
	// Audio
	//
	private bool playedTagSFX;
	private float audioTimer;
	
	private void Awake()
	{
		Pooling_Init();
	}

	private void Start()
	{
		debugTxt.gameObject.SetActive(debug);
		vignette.SetActive(false);
	}
	
	private void Update()
	{
		if(PlayGlobal.level.currentGameState == PlayLevel.GameState.UnderWater)
		{
			FishSpawnHandler();
		}
		
		if(playedTagSFX)
		{
			audioTimer += Time.deltaTime;
			
			if(audioTimer >= audioTimerThreshold)
			{
				playedTagSFX = false;
				audioTimer = 0;
			}
		}
	}

	public void KillAllLefOvers()
	{
		if(allFish.Count > 0)
		{
			for(int i = 0; i < allFish.Count; i++)
			{
				Destroy(allFish[i].gameObject);
			}
			
			allFish.Clear();
			taggegFish.Clear();
		}
	}

	public void SetObstacleVariables()
	{
		levelIndex = 0; // Tutorial
		// The dive index drifts from its previous value rather than being drawn fresh each dive.
		diveIndex = GeneateRandomDiveIndex();

		if(debug) 
		{
			debugTxt.text = "LevelName: " + obstacles[levelIndex].name + "Dive name: " + obstacles[levelIndex].levels[diveIndex].name;
		}
		
		// Balancing values for the Level/Dive
		//
		spawnRate = obstacles[levelIndex].levels[diveIndex].spawnRate;
		chanceToSpawnZeroY = obstacles[levelIndex].levels[diveIndex].chanceToSpawnFishAtCharacterLevel;
		
		// Creating obstacle Pool based on Level Data
		//
		obstaclePool.Clear();
		CreateObstaclePool(levelIndex, diveIndex);
	}

	private int GeneateRandomDiveIndex()
	{
		int diveIndexAdon = 0;

		// From index 0 or 1 it moves up by 0 to 2; from 2 or above it moves by -2 to +2. The
		// result is clamped to the last dive, e.g. 1 plus 2 with three dives gives 2.
		if(diveIndex <= 1)
		{
			diveIndexAdon = Random.Range(0,3);
		}
		else if(diveIndex >= 2)
		{
			diveIndexAdon = Random.Range(-2,3);
		}
		
		diveIndex += diveIndexAdon;

		diveIndex = Mathf.Clamp(diveIndex, -1, obstacles[levelIndex].levels.Count-1);

		return diveIndex;
	}
	
	private void CreateObstaclePool(int xLvlIndex, int xDiveIndex)
	{
		// Each obstacle is added as many times as its chance value, so a uniform pick becomes
		// weighted; chances 3 and 1 give 75% and 25%.
		for (int i = 0; i < obstacles[xLvlIndex].levels[xDiveIndex].obstacles.Count; i++) 
		{
			for (int j = 0; j < obstacles[xLvlIndex].levels[xDiveIndex].obstacles[i].chance; j++) 
			{
				obstaclePool.Add(obstacles[levelIndex].levels[xDiveIndex].obstacles[i]);
			}
		}
	}
	
	private DataUnderwaterObstacle CreateARandomObstacle()
	{
		// Needs a non-empty pool, which SetObstacleVariables builds.
		int randomIndex = Random.Range(0, obstaclePool.Count);
		return obstaclePool[randomIndex];
	}
	
	private void FishSpawnHandler()
	{
		// spawnDelay starts at 0, so the first underwater frame spawns at once; each later delay
		// is drawn from spawnRate.
		spawnTimer += Time.deltaTime;
		if(spawnTimer >= spawnDelay)
		{
			spawnTimer = 0;
			spawnDelay = Random.Range(spawnRate.min, spawnRate.max);

			// The cap is checked after the timer resets, so a full scene still waits a whole new
			// delay before trying again.
			if(allFish.Count < obstacles[levelIndex].levels[diveIndex].totalAllowedFish)
			{
				SpawnFish();
			}
		}
	}
	
	public void ResetSetObstacleVariables()
	{
		// Starting back at 0 makes the next dive's index drift from the low end again.
		diveIndex = 0;
		obstaclePool.Clear();
	}

	public void PrepopulateInviromentWithFish()
	{
		// Integer Random.Range excludes its maximum, so between min and max minus 1 fish are
		// placed.
		int numFishToSpawn = Random.Range((int)PlayGlobal.level.balancing.numFishUnderwaterOnDive.min, (int)PlayGlobal.level.balancing.numFishUnderwaterOnDive.max);

		for (int i = 0; i < numFishToSpawn; i++) 
		{
			SpawnFish(true);
		}
	}
	
	private void SpawnFish(bool prePopulate = false)
	{
		int yAxis;
		// chanceToSpawnZeroY percent of fish use lane 0; the rest pick lane 1 or 2.
		if(RandomNumGen_PerPercent(chanceToSpawnZeroY)) yAxis = 0;
		else yAxis = Random.Range(1,3);
		spawnYposition = yAxis * spwnY;
		spawnPosition.y = spawnYposition;
		
		yAxis = Random.Range(0,2);
		// A coin flip sets facing through the x scale; prepopulated fish start 400 to 800 units to
		// that side, while regular spawns start at x 0.
		if(RandomNumGen_PerPercent(50f))
		{
			fishScale = 1;
			if(prePopulate) spawnPosition.x = Random.Range(400f, 800f); 
			else spawnPosition.x = 0;
		}
		else
		{
			fishScale = -1;
			if(prePopulate) spawnPosition.x = Random.Range(-400f, -800f); 
			else spawnPosition.x = 0;
		}
		
		DataUnderwaterObstacle dObstacle = CreateARandomObstacle();
		GameObject go = GameObject.Instantiate(fishSources[dObstacle.resource]);
		UnderwaterFish uwFish = go.GetComponent<UnderwaterFish>();
		
		if(uwFish != null)
		{
			uwFish.Set();	
			
			if(prePopulate) 
			{
				// Prepopulated fish get their helper's destroy mark set.
				UnderwaterFishHelper helper = uwFish.GetComponentInChildren<UnderwaterFishHelper>();
				helper.SetDestroyMark(true);
			}
			
			// Only objects carrying UnderwaterFish are tracked; others are destroyed at once.
			allFish.Add(uwFish);
			uwFish.transform.parent = fishContainer;
			uwFish.transform.localPosition = spawnPosition;
			uwFish.transform.localScale = new Vector3(fishScale, 1, 1f);
		}
		else if(go != null)
		{
			Destroy(go);
		}
	}

	public void SpawnMeglamouth()
	{
		if(RandomNumGen_PerPercent(50f))
		{
			fishScale = 1;
		}
		else
		{
			fishScale = -1;
		}

		// Loaded from Resources on each call, and never added to allFish, so neither the spawn cap
		// nor KillAllLefOvers counts it.
		GameObject go = Resources.Load(meglamouthPath) as GameObject;
		UnderwaterFish meglaMouth = GameObject.Instantiate(go).GetComponent<UnderwaterFish>();
		meglaMouth.SetMeglaMouth();

		meglaMouth.transform.parent = fishContainer;
		meglaMouth.transform.localScale = new Vector3(fishScale, 1, 1f);
	}
	
	public void AddToTAggedList(UnderwaterFish oFish)
	{
		taggegFish.Add(oFish);

		// Sound is gated by playedTagSFX, which Update clears after audioTimerThreshold seconds.
		if(playedTagSFX == false)
		{
			PlayTaggedSFX();
			playedTagSFX = true;
		}
	}

	private void PlayTaggedSFX()
	{
		// The clip follows the running tagged count: counts 1 to 7 each have their own clip and 8
		// or more share the last one.
		if(taggegFish.Count == 1 || taggegFish.Count == 1)
			GlobalReference.audio.PlayClip("UNDERWATER FISH TAGGED 1", "FISH TAG");
		else if(taggegFish.Count == 2 || taggegFish.Count == 2)
			GlobalReference.audio.PlayClip("UNDERWATER FISH TAGGED 2", "FISH TAG");
		else if(taggegFish.Count == 3 || taggegFish.Count == 3)
			GlobalReference.audio.PlayClip("UNDERWATER FISH TAGGED 3", "FISH TAG");
		else if(taggegFish.Count == 4 || taggegFish.Count == 4)
			GlobalReference.audio.PlayClip("UNDERWATER FISH TAGGED 4", "FISH TAG");
		else if(taggegFish.Count == 5 || taggegFish.Count == 5)
			GlobalReference.audio.PlayClip("UNDERWATER FISH TAGGED 5", "FISH TAG");
		else if(taggegFish.Count == 6 || taggegFish.Count == 6)
			GlobalReference.audio.PlayClip("UNDERWATER FISH TAGGED 6", "FISH TAG");
		else if(taggegFish.Count == 7 || taggegFish.Count == 7)
			GlobalReference.audio.PlayClip("UNDERWATER FISH TAGGED 7", "FISH TAG");
		else if(taggegFish.Count >= 8)
			GlobalReference.audio.PlayClip("UNDERWATER FISH TAGGED 8", "FISH TAG");
	}

	public void ClearTagged()
	{
		for(int i = 0; i < taggegFish.Count; i++)
		{
			// Each fish is untagged before the list empties.
			taggegFish[i].Tagged(false);
		}

		taggegFish.Clear();
	}
	
	public void RemoveFromAllFishList(UnderwaterFish oFish)
	{
		if(allFish.Contains(oFish))
		{
			allFish.Remove(oFish);
		}
	}
	
	public void CatchTaggedFish()
	{
		// Guards against a second catch in the same frame; ResetCatchFlag clears it at the end of
		// the frame.
		if(!catchingStarted)
		{
			catchingStarted = true;

			if(taggegFish.Count > 0)
			{
				GlobalReference.audio.PlayClip("UNDERWATER FISH COLLECTED", "SFX");
			}

			// The tagged count becomes the reward multiplier and also adds air; a drag with no
			// tagged fish sets it to 0.
			PlayGlobal.underwaterGameManager.rewardmanager.SetRewardMultiplier(taggegFish.Count);

			PlayGlobal.ui.rewardMultiplierUI.ShowRewardMultiplier();

			GlobalReference.objectivesManager.CheckForFishCollectedUnderwaterObjective(taggegFish.Count);

			for(int i = 0; i < taggegFish.Count; i++)
			{
				taggegFish[i].CatchTagged();
				GlobalReference.gameServices.Increment_Achievements_Collect_Fish(1);
			}
			
			taggegFish.Clear();
			// Started by name, so the string must match the coroutine method.
			StartCoroutine("ResetCatchFlag");
		}
	}
	
	private IEnumerator ResetCatchFlag()
	{
		yield return new WaitForEndOfFrame();
		catchingStarted = false;
	}

	private bool RandomNumGen_PerPercent(float xChance)
	{
		// Integer range 0 to 99, so a chance of 50 passes on 50 of 100 values; 0 never passes and
		// 100 always does.
		float randomNum = UnityEngine.Random.Range(0, 100);
		
		bool retVal = false;
		if(randomNum < xChance)
		{
			retVal = true;
		}
		
		return retVal; 
	}
	
	public void SetFishSpeed(bool miniGameSpeed)
	{
		if(allFish.Count > 0)
		{
			for(int i = 0; i < allFish.Count; i++)
			{
				allFish[i].SetAnimationSpeed(miniGameSpeed);
			}
		}
	}
	
	public void EnableMiniGameVignette(bool xEnebled)
	{
		vignette.SetActive(xEnebled);
	}

	#region Pooling

	private void Pooling_Init()
	{
		// Resource names are collected without duplicates first, because Dictionary.Add would
		// throw on a repeated key.
		List<string> fishPaths = new List<string>();
		
		fishSources.Clear();
		
		for(int i = 0; i < obstacles.Count; i++)
		{
			for(int j = 0; j < obstacles[i].levels.Count; j++)
			{
				for(int k = 0; k < obstacles[i].levels[j].obstacles.Count; k++)
				{
					if(!fishPaths.Contains(obstacles[i].levels[j].obstacles[k].resource))
					{
						fishPaths.Add(obstacles[i].levels[j].obstacles[k].resource);
					}
				}
			}
		}
		
		for(int l = 0; l < fishPaths.Count; l++)
		{
			// Keys match DataUnderwaterObstacle.resource, which SpawnFish uses to look the prefab
			// up.
			fishSources.Add(fishPaths[l], Resources.Load(fishBasePath + fishPaths[l]) as GameObject);
		}
	}
	#endregion Pooling
}
