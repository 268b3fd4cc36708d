using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(folder))
		{
			Directory.Delete(folder, true);
		}
	}

	DataManager Launch()
	{
		new GameHost(folder).Boot();
		return GlobalReference.data;
	}

	[Fact]
	public void FirstLaunch_CreatesDefaultPlayerAndSavesIt()
	{
		DataPlayer p = Launch().player;

		Assert.Equal(500f, p.coins);
		Assert.True(p.firstPlaythrough);
		Assert.Equal(2, p.characters.Count);
		Assert.Equal(3, p.rewards.Count);
		Assert.NotEmpty(p.uid);
		Assert.Equal(1, p.launchCount);
		Assert.True(File.Exists(Path.Combine(folder, DataManager.FILE_PLAYER)));
	}

	[Fact]
	public void SavedPlayer_LoadsBackTheSame_AndEachLaunchCountsOnce()
	{
		DataManager d = Launch();
		d.player.coins = 1234f;
		d.player.objectives.Add(new DataPlayerObjective_Run { uid = "run", goal = 100, runCount = 42f });
		d.runDistances.runDistance[0].distanceRun = 77;
		d.levels.dataLevels[1].unlocked = true;
		d.player.PurchaseItem("item");
		string uid = d.player.uid;

		d = Launch();

		Assert.Equal(uid, d.player.uid);
		Assert.Equal(1234f, d.player.coins);
		Assert.True(d.player.FindPurchased("item"));
		DataPlayerObjective_Run o = Assert.IsType<DataPlayerObjective_Run>(d.player.objectives.Find(x => x.uid == "run"));
		Assert.Equal(42f, o.runCount);
		Assert.Equal(100, o.goal);
		Assert.Equal(77, d.runDistances.runDistance[0].distanceRun);
		Assert.True(d.levels.dataLevels[1].unlocked);
		Assert.Equal(2, d.player.launchCount);
	}
}
