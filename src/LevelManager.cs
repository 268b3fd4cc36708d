/*
 * Works out the player's current level, and the progress made through it, from the total distance
 * run, using each level's runDistanceRange in GlobalReference.data. Start can first rescale every
 * distance threshold for debugging, then calls Init. Init stores the previous distance and runs
 * UpdateLevelManager, which picks the level, unlocks it, caps progression at 1, activates any
 * bonus levels that have been reached and saves the levels. GetFriendsLevelIndex and
 * GetFriendProgression apply the same rules to another distance.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	public bool debug;
	public int debugMultiplier;

	private int currentLevelIndex;
	private float levelProgression;
	private int totalRunDistance;

	private float previouseRunDistance;

	void Awake()
	{
		GlobalReference.levelManager = this;
	}

	/// <summary>
	/// A PlayerPrefs key records that the thresholds are currently divided. Turning debug on
	/// divides them once and sets the key; turning it off deletes the key and multiplies them back;
	/// an unchanged setting does nothing. Example: with debugMultiplier 10, a range of 1000–2000
	/// becomes 100–200.
	/// </summary>
	void Start () 
	{
		if(debug && !PlayerPrefs.HasKey("DEBUG"))
		{
			for(int ii=0; ii<GlobalReference.data.levels.dataLevels.Count; ii++)
			{
				for(int i=0; i<GlobalReference.data.levels.dataLevels[ii].bonusLevels.Count; i++)
				{
					GlobalReference.data.levels.dataLevels[ii].bonusLevels[i].activeDistance /= debugMultiplier;
				}
				
				Range range = new Range(GlobalReference.data.levels.dataLevels[ii].runDistanceRange.min / debugMultiplier, GlobalReference.data.levels.dataLevels[ii].runDistanceRange.max / debugMultiplier);
				
				GlobalReference.data.levels.dataLevels[ii].runDistanceRange = range;
			}

			PlayerPrefs.SetString("DEBUG", "srmtze");
		}
		else if(!debug && PlayerPrefs.HasKey("DEBUG"))
		{
			PlayerPrefs.DeleteKey("DEBUG");
			for(int ii=0; ii<GlobalReference.data.levels.dataLevels.Count; ii++)
			{
				for(int i=0; i<GlobalReference.data.levels.dataLevels[ii].bonusLevels.Count; i++)
				{
					GlobalReference.data.levels.dataLevels[ii].bonusLevels[i].activeDistance *= debugMultiplier;
				}
				
				Range range = new Range(GlobalReference.data.levels.dataLevels[ii].runDistanceRange.min * debugMultiplier, GlobalReference.data.levels.dataLevels[ii].runDistanceRange.max * debugMultiplier);
				
				GlobalReference.data.levels.dataLevels[ii].runDistanceRange = range;
			}
		}

		Init();
	}

	void OnDestroy()
	{
	}
	
	void Init()
	{

		SetPrevTotalRunDistance();
		UpdateLevelManager();

	}
	
	public int GetCurrentLevelIndex()
	{
		return currentLevelIndex;
	}

	public float GetLevelProgression()
	{
		return levelProgression;
	}

	/// <summary>
	/// Overwrites previouseRunDistance with distanceRan from PlayGlobal, replacing the total stored
	/// by SetPrevTotalRunDistance, and returns that distance's fraction of the current level's
	/// range without any cap.
	/// </summary>
	public float GetPrevLevelProgression()
	{
		previouseRunDistance = PlayGlobal.currencyAndDistances.distanceRan;
		return (previouseRunDistance - GlobalReference.data.levels.dataLevels[currentLevelIndex].runDistanceRange.min) / (GlobalReference.data.levels.dataLevels[currentLevelIndex].runDistanceRange.max - GlobalReference.data.levels.dataLevels[currentLevelIndex].runDistanceRange.min);
	}

	public void SetPrevTotalRunDistance()
	{
		previouseRunDistance = (int)GlobalReference.data.player.totalDistanceRun;
	}

	/// <summary>
	/// Scans from the last level down. The first level whose max the distance reaches gives the
	/// next index, clamped to the last level, and the result is 0 when no max is reached. Example:
	/// with maxes 1000, 3000 and 6000, a distance of 3500 stops at index 1 and returns 2, while
	/// 7000 returns 2 after clamping.
	/// </summary>
	public int GetFriendsLevelIndex(float xTotalDistanceRan)
	{
		int levelIndex = 0;
		for(int i = GlobalReference.data.levels.dataLevels.Count-1; i > -1; i--)
		{
			if(xTotalDistanceRan >= GlobalReference.data.levels.dataLevels[i].runDistanceRange.max)
			{
				levelIndex = i+1;
				
				if(levelIndex > GlobalReference.data.levels.dataLevels.Count-1)
				{
					levelIndex = GlobalReference.data.levels.dataLevels.Count-1;
				}
				break;
			}
			else
			{
				levelIndex = 0;
			}
		}
		
		return levelIndex;
	}

	/// <summary>
	/// Fraction of the level's range that has been covered, capped at 1 but with no lower bound, so
	/// a distance below min gives a negative value.
	/// </summary>
	public float GetFriendProgression(float xTotalDistanceRan, int levelIndex)
	{
		float retVal = (xTotalDistanceRan - GlobalReference.data.levels.dataLevels[levelIndex].runDistanceRange.min) / (GlobalReference.data.levels.dataLevels[levelIndex].runDistanceRange.max - GlobalReference.data.levels.dataLevels[levelIndex].runDistanceRange.min);

		if(retVal>1)
		{
			retVal = 1;
		}

		return retVal;
	}

	public void UpdateLevelManager()
	{
		// Once the background transition has started, the distance of the current run is added to
		// the stored total. The index is then chosen as in GetFriendsLevelIndex.
		if(PlayGlobal.backgroundManager.transititonStarted)
		{
			totalRunDistance = (int)GlobalReference.data.player.totalDistanceRun + (int)PlayGlobal.level.distance;
		}
		else
		{
			totalRunDistance = (int)GlobalReference.data.player.totalDistanceRun;
		}

		for(int i = GlobalReference.data.levels.dataLevels.Count-1; i > -1; i--)
		{
			if(totalRunDistance >= GlobalReference.data.levels.dataLevels[i].runDistanceRange.max)
			{
				currentLevelIndex = i+1;
				
				if(currentLevelIndex > GlobalReference.data.levels.dataLevels.Count-1)
				{
					currentLevelIndex = GlobalReference.data.levels.dataLevels.Count-1;
				}
				break;
			}
			else
			{
				currentLevelIndex = 0;
			}
		}
		
		GlobalReference.data.levels.dataLevels[currentLevelIndex].unlocked = true;

		levelProgression = (totalRunDistance - GlobalReference.data.levels.dataLevels[currentLevelIndex].runDistanceRange.min) / (GlobalReference.data.levels.dataLevels[currentLevelIndex].runDistanceRange.max - GlobalReference.data.levels.dataLevels[currentLevelIndex].runDistanceRange.min);
		if(levelProgression>1)
		{
			levelProgression = 1;
		}

		UpdateBonusLevels();

	}

	/// <summary>
	/// Only ever sets active to true and never clears it, so a bonus level stays active once it has
	/// been reached; SaveLevels runs on every update.
	/// </summary>
	private void UpdateBonusLevels()
	{
		for(int i = 0; i<GlobalReference.data.levels.dataLevels.Count; i++)
		{
			for(int j = 0; j<GlobalReference.data.levels.dataLevels[i].bonusLevels.Count; j++)
			{
				if(totalRunDistance >= GlobalReference.data.levels.dataLevels[i].bonusLevels[j].activeDistance)
				{
					GlobalReference.data.levels.dataLevels[i].bonusLevels[j].active = true;
				}

			}
		}

		GlobalReference.data.SaveLevels(true);
	}


}
