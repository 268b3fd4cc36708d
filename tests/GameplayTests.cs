/*
 * Exercises gameplay rules by calling the managers directly: shield hits, progress for each
 * objective type, and level unlocking by total run distance. GameTest supplies hosts started at a
 * given point (Boosters, FirstRun, Boot). Each test then makes manager calls and reads the saved
 * player data back.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class GameplayTests : GameTest
{
	[Fact]
	public void Shield_SpentByHits_Deactivates()
	{
		GameHost host = Boosters();
		BoosterManager boosters = GlobalReference.boosterManager;
		// The Shield item is tapped twice before play. The shield then takes three hits: after two
		// it is still active, and after the third it is off and the character's shield object is
		// null.
		host.Tap("Shield");
		host.Tap("Shield");
		host.Tap("buttonPlay");
		host.Wait(3);
		Assert.Equal(PlayLevel.GameState.Playing, PlayGlobal.level.currentGameState);
		Assert.NotNull(PlayGlobal.characterManager.character.shield);
		boosters.ShieldHit();
		boosters.ShieldHit();
		host.Wait(1);
		Assert.True(boosters.GetShieldActive());
		boosters.ShieldHit();
		host.Wait(1);
		Assert.False(boosters.GetShieldActive());
		Assert.Null(PlayGlobal.characterManager.character.shield);
	}

	[Fact]
	public void Objectives_EachKindAdvancesAndCompletes()
	{
		GameHost host = FirstRun();
		ObjectivesManager manager = GlobalReference.objectivesManager;
		List<DataPlayerObjective> objectives = GlobalReference.data.player.objectives;
		// Maps each objective type to the manager call that advances it, with arguments chosen so
		// the call counts for that type.
		Dictionary<DataObjectives.Type, Action> checks = new Dictionary<DataObjectives.Type, Action>
		{
			{ DataObjectives.Type.Coin, () => manager.CheckForCoinObjective(1) },
			{ DataObjectives.Type.Run, manager.CheckForRunObjective },
			{ DataObjectives.Type.JumpSpecific, () => manager.CheckForFishObjective(Fish.Type.Attachable) },
			{ DataObjectives.Type.JumpAll, () => manager.CheckForFishObjective(Fish.Type.Bomber) },
			{ DataObjectives.Type.Dive, manager.CheckForDiveObjective },
			{ DataObjectives.Type.StaticZone, () => manager.CheckForZoneObjective(false) },
			{ DataObjectives.Type.MovingZone, () => manager.CheckForZoneObjective(true) },
			{ DataObjectives.Type.Premium, () => manager.CheckForPremiumObjective(1) },
			{ DataObjectives.Type.Package, manager.CheckForPackageObjective },
			{ DataObjectives.Type.FishCollectedUnderwater, () => manager.CheckForFishCollectedUnderwaterObjective(1) },
			{ DataObjectives.Type.BomberMinion, manager.CheckForBomberMinionObjective },
		};
		foreach (KeyValuePair<DataObjectives.Type, Action> check in checks)
		{
			// Clearing first makes the objective just added the only one, at index 0.
			objectives.Clear();
			manager.AddObjective(check.Key, 0);
			DataPlayerObjective objective = objectives[0];
			check.Value();
			// Coin and run objectives keep their progress in their own fields. The first call must
			// raise progress to exactly 1, and goal - 1 more calls must make it ready. For
			// example, a goal of 5 takes 1 + 4 calls.
			Assert.Equal(1f, objective is DataPlayerObjective_Coin ? ((DataPlayerObjective_Coin)objective).coinCount : objective is DataPlayerObjective_Run ? ((DataPlayerObjective_Run)objective).runCount : objective.count);
			for (int i = 1; i < objective.goal; i++)
			{
				check.Value();
			}
			Assert.True(objective.readyToComplete, check.Key.ToString());
		}

		float coins = PlayGlobal.level.coinsGathered;
		// The last objective from the loop is left ready. Tapping it from the pause menu completes
		// it, adds one new uncompleted objective and adds coins to the run.
		host.Tap("pauseButton");
		host.Wait(1);
		host.Tap("ObjectivesItem");
		host.Wait(2);
		Assert.True(objectives[0].completed);
		Assert.Equal(2, objectives.Count);
		Assert.False(objectives[1].completed);
		Assert.True(PlayGlobal.level.coinsGathered > coins);
	}

	[Fact]
	public void Level_UnlocksAtItsRunDistance()
	{
		Boot();
		List<DataLevel> levels = GlobalReference.data.levels.dataLevels;
		// One metre short of the first level's max distance keeps the second level locked.
		// Reaching max unlocks it and makes it the current level, index 1.
		GlobalReference.data.player.totalDistanceRun = levels[0].runDistanceRange.max - 1;
		GlobalReference.levelManager.UpdateLevelManager();
		Assert.False(levels[1].unlocked);
		GlobalReference.data.player.totalDistanceRun = levels[0].runDistanceRange.max;
		GlobalReference.levelManager.UpdateLevelManager();
		Assert.True(levels[1].unlocked);
		Assert.Equal(1, GlobalReference.levelManager.GetCurrentLevelIndex());
	}
}
