/*
 * GameTest reaches game screens by chaining helpers, each built on an earlier one: Boot starts a
 * GameHost on a per-instance temp folder, FirstRun taps through character select and welcome, Menu
 * seeds saved data and reboots to the main menu, and Map and Boosters tap onward. Dispose resets
 * the engine and deletes the folder. StartTests checks first launch and relaunch.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A fresh folder per test instance keeps saved data from leaking between tests.
	/// </summary>
	protected readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

	protected GameHost Boot()
	{
		GameHost host = new GameHost(folder);
		host.Boot();
		return host;
	}

	protected static void Fall(GameHost pHost)
	{
		pHost.Key(KeyCode.LeftArrow, true);
		pHost.Wait(2);
		pHost.Key(KeyCode.LeftArrow, false);
	}

	protected GameHost FirstRun()
	{
		GameHost host = Boot();
		Assert.Contains("CHARACTER SELECT", GameHost.OpenDialogs());
		host.Tap("SelectMaleDialogItem");
		host.Wait(1);
		host.Tap("SelectMaleDialogItem");
		host.Wait(1);
		Assert.Contains("WELCOME", GameHost.OpenDialogs());
		host.Tap("buttonRight");
		host.Tap("buttonRight");
		host.Tap("buttonPlay");
		host.Wait(1);
		return host;
	}

	protected GameHost MainMenu()
	{
		GameHost host = FirstRun();
		// Waits at most 120 times for the tutorial's first phase, then reboots on the same folder.
		for (float t = 0; t < 120 && !PlayGlobal.tutorialManager.completedFirstPhase; t += 1)
		{
			host.Wait(1);
		}
		host = Boot();
		Assert.Contains("MAIN MENU", GameHost.OpenDialogs());
		return host;
	}

	protected GameHost Menu(Action pSetup = null)
	{
		// The first boot only provides data to edit; setup runs after the tutorial flag is set, so
		// its changes win, and the save lets the second Boot start from them.
		Boot();
		GlobalReference.data.player.gameIntroTutorialComplete = true;
		pSetup?.Invoke();
		GlobalReference.data.Save();
		PlayerPrefs.SetString("CHARACTER SELECT", "CHARACTER SELECT");
		GameHost host = Boot();
		Assert.Contains("MAIN MENU", GameHost.OpenDialogs());
		return host;
	}

	protected GameHost Map(Action pSetup = null)
	{
		GameHost host = Menu(pSetup);
		host.Tap("buttonStart");
		host.Wait(2);
		host.Tap("buttonNo");
		host.Wait(2);
		Assert.Equal(new[] { "MAP" }, GameHost.OpenDialogs());
		return host;
	}

	protected GameHost Boosters(Action pSetup = null)
	{
		GameHost host = Map(pSetup);
		host.Tap("buttonPlay");
		host.Wait(3);
		Assert.Contains("BOOSTERS", GameHost.OpenDialogs());
		return host;
	}

	public void Dispose()
	{
		UnityEngine.Engine.Reset();
		if (Directory.Exists(folder))
		{
			Directory.Delete(folder, true);
		}
	}
}

public class StartTests : GameTest
{
	[Fact]
	public void FirstLaunch_CharacterSelectThenWelcome_StartsRun()
	{
		FirstRun();
		Assert.Equal(PlayLevel.GameState.Playing, PlayGlobal.level.currentGameState);
	}

	[Fact]
	public void LaunchAfterTutorialFirstPhase_ReachesMainMenu()
	{
		MainMenu();
	}
}
