/*
 * Keeps the player's set of three active objectives in saved player data and advances them from
 * gameplay events. Each CheckFor method adds to the matching incomplete objectives and clamps the
 * count at the goal. The first time an objective reaches its goal, it is flagged ready and a
 * banner is shown. CompleteObjective then pays the reward, marks the objective completed and adds
 * a fresh one in the same display slot. Completed objectives stay in the list, and their count per
 * type raises both the goals and the rewards of later objectives of that type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectivesManager : MonoBehaviour
{
	private const int OBJECTIVES_ACTIVE_COUNT = 3;
	
	public GameObject objectivesSource;
	
	/// <summary>
	/// The coin reward for an objective is rewardCoinBase plus rewardMultiplier times the number of
	/// that type already completed.
	/// </summary>
	public float rewardCoinBase;
	public float rewardMultiplier;
	
	public bool debugForceObjective = false;
	public DataObjectives.Type debugForceObjectiveType = DataObjectives.Type.Coin;
	
	/// <summary>
	/// Counts completions since this component was created.
	/// </summary>
	public int objectivesCompleted = 0;
	[HideInInspector]
	public PlayDialogs_DynamicObjectives dialog;
	
	void Awake()
	{
		GlobalReference.objectivesManager = this;
	}
	
	void Start()
	{
		// Objectives are only seeded when none are saved, so existing progress is kept.
		if (GlobalReference.data.player.objectives.Count == 0)
		{
			SetDefaults();
		}
	}
	
	public void SetDefaults()
	{
		// Clearing drops the completed history too, so goals restart at each type's starting
		// amount. Objectives are added one at a time, so each pick below excludes the types
		// already chosen.
		GlobalReference.data.player.objectives.Clear();
		for (int i = 0; i < OBJECTIVES_ACTIVE_COUNT; i++)
		{
			DataObjectives.Type type = (debugForceObjective == true) ? debugForceObjectiveType : FindNextObjective();
			AddObjective(type, i);
		}
	}
	
	public DataObjectives.Type FindNextObjective()
	{
		bool xIncludeBomber = false;
		// BomberMinion objectives only become eligible once total distance reaches the Bomber
		// fish's unlock distance.
		FishTypes fish = GlobalReference.data.fishTypes.Find(delegate(FishTypes oFind) { return oFind.type == Fish.Type.Bomber; });
		xIncludeBomber = GlobalReference.data.player.totalDistanceRun >= fish.globalUnlockDistance;
		
		// Only incomplete objectives count as active for the type filter below.
		List<DataPlayerObjective> aActive = GlobalReference.data.player.objectives.FindAll(delegate(DataPlayerObjective oFind) { return oFind.completed == false; });
		// Free types are those with no incomplete objective of the same type, so a picked
		// objective doesn't repeat an active type; completed objectives don't block a type.
		List<DataObjectiveType> oFreeTypes = GlobalReference.data.objectives.types.FindAll(delegate(DataObjectiveType oFind)
		{ 
			return 	aActive.FindIndex(delegate(DataPlayerObjective ooFind)
				   { return ooFind.type == oFind.type; }) < 0 &&
					(xIncludeBomber == true || 
					(xIncludeBomber == false && oFind.type != DataObjectives.Type.BomberMinion));
		}
												  );
		
		// With no free type, an error is logged before the pick below.
		if (oFreeTypes.Count == 0)
		{
			Debug.LogError(">>> COULD NOT FIND FREE ACHIVEMENT TYPE!");
		}
		
		// Random.Range with ints excludes the upper bound, so every index in the list can be
		// picked and none past it.
		DataObjectiveType oType = oFreeTypes[Random.Range(0, oFreeTypes.Count)];
		
		return oType.type;
	}
	
	public void AddObjective(DataObjectives.Type pType, int pOrder)
	{
		// Templates are looked up by type; the first matching entry supplies the name,
		// description, uid and goal terms.
		DataObjectiveType oSource = GlobalReference.data.objectives.types.Find(delegate(DataObjectiveType oFind) { return oFind.type == pType; });
		DataPlayerObjective oNewObjective = null;
		
		// Types whose progress lives in extra fields get their subclass here; the CheckFor methods
		// rely on this when they cast with as.
		if (pType == DataObjectives.Type.JumpSpecific)
		{
			DataPlayerObjective_JumpSpecific oObj = new DataPlayerObjective_JumpSpecific();
			
			int nIndex = FindSpecificJumpObjective();
			oObj.fishUid = GlobalReference.data.fishTypes[nIndex].uid;
			oObj.fishName = GlobalReference.data.fishTypes[nIndex].name;
			oObj.fishType = GlobalReference.data.fishTypes[nIndex].type;
			
			oNewObjective = oObj;
		}
		else if (pType == DataObjectives.Type.Run)
		{
			DataPlayerObjective_Run oObj = new DataPlayerObjective_Run();
			oNewObjective = oObj;
		}
		else if (pType == DataObjectives.Type.Coin)
		{
			DataPlayerObjective_Coin oObj = new DataPlayerObjective_Coin();
			oNewObjective = oObj;
		}
		else
		{
			oNewObjective = new DataPlayerObjective();
		}
		
		oNewObjective.type = pType;
		oNewObjective.name = oSource.name;
		oNewObjective.description = oSource.description;
		oNewObjective.uid = oSource.uid;
		oNewObjective.order = pOrder;
		// The goal grows with prior completions of the type: starting amount 10, multiplier 5 and
		// two completed gives 20.
		oNewObjective.goal = Mathf.RoundToInt(oSource.startingAmount + (oSource.multiplier * CheckCompleted(oNewObjective.type)));
		
		GlobalReference.data.player.objectives.Add(oNewObjective);
		
		// Each added objective is saved at once, so SetDefaults saves three times.
		GlobalReference.data.Save();
	}
	
	//count how many times we have completed a given type
	public int CheckCompleted(DataObjectives.Type pType)
	{
		int i;
		int xCount = 0;
		
		// Scans the whole saved list, completed entries included, because completed objectives
		// remain until SetDefaults clears the list.
		for (i = 0; i < GlobalReference.data.player.objectives.Count; i++)
		{
			if (GlobalReference.data.player.objectives[i].completed == true && GlobalReference.data.player.objectives[i].type == pType)
			{
				xCount++;
			}
		}
		
		return xCount;
	}
	
	public void CompleteObjective(DataPlayerObjective pObjective)
	{
		int i;
		for (i = 0; i < GlobalReference.data.player.objectives.Count; i++)
		{
			// Matches by reference, so the caller must pass the very object held in the player's
			// list.
			if (GlobalReference.data.player.objectives[i] == pObjective)
			{
				// Rewarding before marking the objective completed means the reward counts only
				// earlier completions: base 50, multiplier 25 and two earlier gives 100.
				RewardPlayer(pObjective.type);
				
				GlobalReference.data.player.objectives[i].completed = true;
				GlobalReference.data.player.objectives[i].readyToComplete = false;
				
				// The finished objective is already marked completed, so its own type is free to
				// be chosen again.
				DataObjectives.Type type = (debugForceObjective == true) ? debugForceObjectiveType : FindNextObjective();
				// The replacement is appended to the list but takes the finished objective's order
				// slot.
				AddObjective(type, pObjective.order);

				objectivesCompleted++;
				
				// Stops the scan once matched; the list has just grown by the new objective.
				break;
			}
		}
		
		// These UI refreshes run even if no objective matched. dialog must already be assigned,
		// because it is used here without a check.
		PlayGlobal.ui.CheckForReadyObjectives();
		dialog.StartRefresh(pObjective.order);
	}
	
	//for jump specific type find a random fish we havn't killed.
	private int FindSpecificJumpObjective()
	{
		int i;
		
		int fishIndex = 0;
		
		// Collects the indexes of fish whose unlock distance has been reached, leaving out the
		// Bomber; kill history is not consulted.
		List<int> aUnKilled = new List<int>();
		for (i = 0; i < GlobalReference.data.fishTypes.Count; i++)
		{
			if (GlobalReference.data.player.totalDistanceRun >= GlobalReference.data.fishTypes[i].globalUnlockDistance && GlobalReference.data.fishTypes[i].type != Fish.Type.Bomber)
			{
				aUnKilled.Add(i);
			}
		}
		
		// Picks one collected index at random; AddObjective reads the fish's uid, name and type
		// through it.
		fishIndex = aUnKilled[Random.Range(0, aUnKilled.Count)];
		
		return fishIndex;
	}
	
	private void RewardPlayer(DataObjectives.Type pType)
	{
		float xReward = 0;
		
		// The reward goes into the current run's coinsGathered rather than the saved coin total.
		xReward = rewardCoinBase + (rewardMultiplier * CheckCompleted(pType));
		PlayGlobal.level.coinsGathered += xReward;
		
		GlobalReference.data.Save();
		
		EventManager.Get("UI UPDATE CURRENCY").Call(true);
	}
	
	//we have achived the goal notify the player with a cool vista notification
	private void ObjectiveReadyToComplete(DataPlayerObjective pObjective)
	{
		// ### in the description becomes the goal, and for jump-specific objectives *** becomes
		// the fish name.
		string text = pObjective.description.Replace("###", pObjective.goal.ToString());
		
		if (pObjective.type == DataObjectives.Type.JumpSpecific)
		{
			DataPlayerObjective_JumpSpecific obj = (pObjective as DataPlayerObjective_JumpSpecific);
			text = text.Replace("***", obj.fishName);
		}
		
		// Refreshes the UI's ready-objective state before the banner is created.
		PlayGlobal.ui.CheckForReadyObjectives();
		PlayGlobal.GameNotificationManager.CreateBanner(EventBannerData.EventTypes.CompletedObjective, text);
	}
	
	//update jump fish objectives
	public void CheckForFishObjective(Fish.Type pType)
	{
		int i;
		
		for (i = 0; i < GlobalReference.data.player.objectives.Count; i++) 
		{
			if(GlobalReference.data.player.objectives[i].completed == false)
			{
				// JumpAll counts a jump on any fish type; JumpSpecific below counts only jumps on
				// its chosen fish type.
				if (GlobalReference.data.player.objectives[i].type == DataObjectives.Type.JumpAll)
				{
					//add to the count
					GlobalReference.data.player.objectives[i].count += 1;
	
					//completing check and ajustor for going over count
					if (GlobalReference.data.player.objectives[i].count >= GlobalReference.data.player.objectives[i].goal)
					{
						// Clamping keeps the count at the goal, and the readyToComplete check
						// makes the banner fire only once per objective.
						GlobalReference.data.player.objectives[i].count = GlobalReference.data.player.objectives[i].goal;
						if(GlobalReference.data.player.objectives[i].readyToComplete == false)
						{
							GlobalReference.data.player.objectives[i].readyToComplete = true;
							// The objective itself is passed, so its goal and fish name can fill
							// the banner text.
							ObjectiveReadyToComplete(GlobalReference.data.player.objectives[i]);
						}
					}
				}
				else if (GlobalReference.data.player.objectives[i].type == DataObjectives.Type.JumpSpecific)
				{
					//add to the count, specificly check if the fish of this type is the one we are looking for
					DataPlayerObjective_JumpSpecific oObj = (GlobalReference.data.player.objectives[i] as DataPlayerObjective_JumpSpecific);
	

					// fishType was fixed when AddObjective built this objective.
					if (pType == oObj.fishType)
					{
						GlobalReference.data.player.objectives[i].count += 1;
						
						//completing check and ajustor for going over count
						if (GlobalReference.data.player.objectives[i].count >= GlobalReference.data.player.objectives[i].goal)
						{
							GlobalReference.data.player.objectives[i].count = GlobalReference.data.player.objectives[i].goal;
							if(GlobalReference.data.player.objectives[i].readyToComplete == false)
							{
								GlobalReference.data.player.objectives[i].readyToComplete = true;
								ObjectiveReadyToComplete(GlobalReference.data.player.objectives[i]);
							}
						}
					}
				}
			}
		}
	}
	
	//up across distinct threed runs
	public void CheckForRunObjective()
	{
		int i;
		
		for (i = 0; i < GlobalReference.data.player.objectives.Count; i++) 
		{
			// Each call counts one run for every incomplete Run objective.
			if(GlobalReference.data.player.objectives[i].completed == false && GlobalReference.data.player.objectives[i].type == DataObjectives.Type.Run)
			{
				DataPlayerObjective_Run oObj = (GlobalReference.data.player.objectives[i] as DataPlayerObjective_Run);
				// Run progress lives in the subclass's runCount, not in the shared count field.
				oObj.runCount++;
	
				//completing check and ajustor for going over count
				if (oObj.runCount >= GlobalReference.data.player.objectives[i].goal)
				{
					oObj.runCount = GlobalReference.data.player.objectives[i].goal;
					if(GlobalReference.data.player.objectives[i].readyToComplete == false)
					{
						GlobalReference.data.player.objectives[i].readyToComplete = true;
						ObjectiveReadyToComplete(GlobalReference.data.player.objectives[i]);
					}
				}
			}
		}
	}
	
	//up num unique air dives
	public void CheckForDiveObjective()
	{
		int i;
		
		for (i = 0; i < GlobalReference.data.player.objectives.Count; i++) 
		{
			// Adds one per call to the shared count of each incomplete Dive objective.
			if(GlobalReference.data.player.objectives[i].completed == false && GlobalReference.data.player.objectives[i].type == DataObjectives.Type.Dive)
			{
				//add to the count
				GlobalReference.data.player.objectives[i].count++;

				//completing check and ajustor for going over count
				if (GlobalReference.data.player.objectives[i].count >= GlobalReference.data.player.objectives[i].goal)
				{
					GlobalReference.data.player.objectives[i].count = GlobalReference.data.player.objectives[i].goal;
					if(GlobalReference.data.player.objectives[i].readyToComplete == false)
					{
						GlobalReference.data.player.objectives[i].readyToComplete = true;
						ObjectiveReadyToComplete(GlobalReference.data.player.objectives[i]);
					}
				}
			}
		}
	}

	//objective tracking amount of time spent in zone moving and not moving
	public void CheckForZoneObjective(bool pIsMoving)
	{
		int i;
		
		for (i = 0; i < GlobalReference.data.player.objectives.Count; i++) 
		{
			if(GlobalReference.data.player.objectives[i].completed == false)
			{
				// One call advances either the moving-zone or the static-zone objectives, never
				// both.
				if(pIsMoving == true)
				{
					if (GlobalReference.data.player.objectives[i].type == DataObjectives.Type.MovingZone)
					{
						//add to the count
						GlobalReference.data.player.objectives[i].count += 1;
		
						//completing check and ajustor for going over count
						if (GlobalReference.data.player.objectives[i].count >= GlobalReference.data.player.objectives[i].goal)
						{
							GlobalReference.data.player.objectives[i].count = GlobalReference.data.player.objectives[i].goal;
							if(GlobalReference.data.player.objectives[i].readyToComplete == false)
							{
								GlobalReference.data.player.objectives[i].readyToComplete = true;
								ObjectiveReadyToComplete(GlobalReference.data.player.objectives[i]);
							}
						}
					}
				}
				else
				{
					// Static-zone time only advances when the caller reports no movement.
					if (GlobalReference.data.player.objectives[i].type == DataObjectives.Type.StaticZone)
					{
						//add to the count
						GlobalReference.data.player.objectives[i].count += 1;
		
						//completing check and ajustor for going over count
						if (GlobalReference.data.player.objectives[i].count >= GlobalReference.data.player.objectives[i].goal)
						{
							GlobalReference.data.player.objectives[i].count = GlobalReference.data.player.objectives[i].goal;
							if(GlobalReference.data.player.objectives[i].readyToComplete == false)
							{
								GlobalReference.data.player.objectives[i].readyToComplete = true;
								ObjectiveReadyToComplete(GlobalReference.data.player.objectives[i]);
							}
						}
					}
				}
			}
		}
	}
	
	
	//adds collected coins to the coin objective count
	public void CheckForCoinObjective(float pValue)
	{
		int i;
		
		for (i = 0; i < GlobalReference.data.player.objectives.Count; i++) 
		{
			if(GlobalReference.data.player.objectives[i].completed == false && GlobalReference.data.player.objectives[i].type == DataObjectives.Type.Coin)
			{
				//add to the count
				DataPlayerObjective_Coin oObj = (GlobalReference.data.player.objectives[i] as DataPlayerObjective_Coin);
				// Coin progress is a float on the subclass: goal 500, 490 held and 25 collected
				// gives 515, clamped to 500.
				oObj.coinCount += pValue;

				//completing check and ajustor for going over count
				if (oObj.coinCount >= GlobalReference.data.player.objectives[i].goal)
				{
					oObj.coinCount = GlobalReference.data.player.objectives[i].goal;
					if(GlobalReference.data.player.objectives[i].readyToComplete == false)
					{
						GlobalReference.data.player.objectives[i].readyToComplete = true;
						ObjectiveReadyToComplete(GlobalReference.data.player.objectives[i]);
					}
				}
			}
		}
	}
	
	public void CheckForPremiumObjective(int pValue)
	{
		int i;
		
		for (i = 0; i < GlobalReference.data.player.objectives.Count; i++) 
		{
			if(GlobalReference.data.player.objectives[i].completed == false && GlobalReference.data.player.objectives[i].type == DataObjectives.Type.Premium)
			{
				// Adds the amount passed in, rather than one per call.
				GlobalReference.data.player.objectives[i].count += pValue;
				
				//completing check and ajustor for going over count
				if (GlobalReference.data.player.objectives[i].count >= GlobalReference.data.player.objectives[i].goal)
				{
					GlobalReference.data.player.objectives[i].count = GlobalReference.data.player.objectives[i].goal;
					if(GlobalReference.data.player.objectives[i].readyToComplete == false)
					{
						GlobalReference.data.player.objectives[i].readyToComplete = true;
						ObjectiveReadyToComplete(GlobalReference.data.player.objectives[i]);
					}
				}
			}
		}
	}
	
	//how many packages delivered total?
	public void CheckForPackageObjective()
	{
		int i;
		
		for (i = 0; i < GlobalReference.data.player.objectives.Count; i++) 
		{
			// Each delivered package adds one.
			if(GlobalReference.data.player.objectives[i].completed == false && GlobalReference.data.player.objectives[i].type == DataObjectives.Type.Package)
			{
				//add to the count
				GlobalReference.data.player.objectives[i].count++;
	
				//completing check and ajustor for going over count
				if (GlobalReference.data.player.objectives[i].count >= GlobalReference.data.player.objectives[i].goal)
				{
					GlobalReference.data.player.objectives[i].count = GlobalReference.data.player.objectives[i].goal;
					if(GlobalReference.data.player.objectives[i].readyToComplete == false)
					{
						GlobalReference.data.player.objectives[i].readyToComplete = true;
						ObjectiveReadyToComplete(GlobalReference.data.player.objectives[i]);
					}
				}
			}
		}
	}
	
	//how many fish have we collected?
	public void CheckForFishCollectedUnderwaterObjective(int pValue)
	{
		int i;
		
		for (i = 0; i < GlobalReference.data.player.objectives.Count; i++) 
		{
			// Like the premium check, this adds pValue, so one call can advance the count by
			// several fish.
			if(GlobalReference.data.player.objectives[i].completed == false && GlobalReference.data.player.objectives[i].type == DataObjectives.Type.FishCollectedUnderwater)
			{
				//add to thr count
				GlobalReference.data.player.objectives[i].count += pValue;
				
				//completing check and ajustor for going over count
				if (GlobalReference.data.player.objectives[i].count >= GlobalReference.data.player.objectives[i].goal)
				{
					GlobalReference.data.player.objectives[i].count = GlobalReference.data.player.objectives[i].goal;
					if(GlobalReference.data.player.objectives[i].readyToComplete == false)
					{
						GlobalReference.data.player.objectives[i].readyToComplete = true;
						ObjectiveReadyToComplete(GlobalReference.data.player.objectives[i]);
					}
				}
			}
		}
	}
	
	public void CheckForBomberMinionObjective()
	{
		int i;
		
		for (i = 0; i < GlobalReference.data.player.objectives.Count; i++) 
		{
			// Counts one per call; FindNextObjective only picks this type once the Bomber is
			// unlocked.
			if(GlobalReference.data.player.objectives[i].completed == false && GlobalReference.data.player.objectives[i].type == DataObjectives.Type.BomberMinion)
			{
				//add to the count
				GlobalReference.data.player.objectives[i].count++;
				
				//completing check and ajustor for going over count
				if (GlobalReference.data.player.objectives[i].count >= GlobalReference.data.player.objectives[i].goal)
				{
					GlobalReference.data.player.objectives[i].count = GlobalReference.data.player.objectives[i].goal;
					if(GlobalReference.data.player.objectives[i].readyToComplete == false)
					{
						GlobalReference.data.player.objectives[i].readyToComplete = true;
						ObjectiveReadyToComplete(GlobalReference.data.player.objectives[i]);
					}
				}
			}
		}
	}
}
