/*
 * Checks the framework under the game on its own: event scopes, delayed callbacks, key bindings
 * and the dialog stack. Each test resets Engine and builds its own Global, or boots through a
 * GameHost. The host moves simulated time forward through Wait, Step and Key. The constructor and
 * Dispose wrap every test, so engine state and saved files do not carry over from one test to the
 * next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class FrameworkTests : IDisposable
{
	/// <summary>
	/// xUnit creates a new instance for each test, so each test saves into its own fresh temporary
	/// folder, which Dispose deletes recursively.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

	public FrameworkTests()
	{
		Engine.Reset();
		Engine.saveFolder = folder;
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(folder))
		{
			Directory.Delete(folder, true);
		}
	}

	static Global NewGlobal()
	{
		new GameObject("Camera").AddComponent<Camera>();
		return new GameObject("_global").AddComponent<Global>();
	}

	[Fact]
	public void Events_ReachEarlyListeners_SceneFlushAndADuplicateGlobalKeepGlobalOnes()
	{
		NewGlobal();
		List<object> got = new List<object>();
		// The listener is added before the event is registered and still gets the first call.
		// After the scene change the scene-scoped event is gone, while the global one still
		// delivers, so got ends as [1, 2].
		EventManager.AddListener("T Scene", o => got.Add(o));
		EventManager.RegisterEvent("T Scene").Call(1);
		EventObject g = EventManager.RegisterEvent("T Global");
		g.scope = EventManager.EventScope.Global;
		g.AddListener(o => got.Add(o));

		Global.OnSceneChange();
		NewGlobal();

		Assert.Null(EventManager.Get("T Scene"));
		EventManager.Get("T Global").Call(2);
		Assert.Equal(new object[] { 1, 2 }, got);
	}

	[Fact]
	public void Wait_FiresOnceAfterDelay_AndNotWhenRemoved()
	{
		GameHost host = new GameHost(folder);
		NewGlobal();
		int kept = 0, removed = 0;
		Global.instance.Wait(0.5f, () => kept++);
		Global.instance.Wait_Remove(Global.instance.Wait(0.5f, () => removed++));

		// 0.4 s is short of the 0.5 s delay. The next wait passes it, and the callback must have
		// run exactly once.
		host.Wait(0.4f);
		Assert.Equal(0, kept);
		host.Wait(1f);
		Assert.Equal(1, kept);
		Assert.Equal(0, removed);
	}

	[Fact]
	public void Key_CallsEveryBoundHandler_UntilTheSceneChanges()
	{
		GameHost host = new GameHost(folder);
		NewGlobal();
		List<string> log = new List<string>();
		InputManager.Keys_Add(KeyCode.Space, () => log.Add("a"), () => log.Add("a up"));
		InputManager.Keys_Add(KeyCode.Space, () => log.Add("b"), null);
		host.Step();

		// Key down runs both down handlers in the order they were added. Key up runs only the
		// first binding's up handler, since the second passed null. After OnSceneChange the
		// bindings are gone.
		host.Key(KeyCode.Space, true);
		host.Key(KeyCode.Space, false);
		Assert.Equal(new[] { "a", "b", "a up" }, log);

		Global.OnSceneChange();
		host.Key(KeyCode.Space, true);
		Assert.Equal(3, log.Count);
	}

	[Fact]
	public void Dialogs_StackAndPauseTheSceneUntilClosed()
	{
		GameHost host = new GameHost(folder);
		host.Boot();
		// Boot may already hold dialogs, so this count is the baseline the stack must return to.
		int before = PlayGlobal.dialogs.dialogs.Count;
		Assert.False(Global.scene.paused);

		Dialog boosters = PlayGlobal.dialogs.Open("BOOSTERS");
		Dialog alert = PlayGlobal.dialogs.Open("VIDEO UNAVAILABLE");
		host.Wait(0.5f);
		Assert.Equal(new[] { boosters, alert }, PlayGlobal.dialogs.dialogs.GetRange(before, 2));
		Assert.Same(alert, PlayGlobal.dialogs.active);
		Assert.True(Global.scene.paused);

		// Close() with no argument removes the top dialog. The scene stays paused while boosters
		// is still open.
		PlayGlobal.dialogs.Close();
		host.Wait(0.5f);
		Assert.Same(boosters, PlayGlobal.dialogs.active);
		Assert.True(Global.scene.paused);

		PlayGlobal.dialogs.Close(boosters);
		host.Wait(0.5f);
		Assert.Equal(before, PlayGlobal.dialogs.dialogs.Count);
		Assert.False(Global.scene.paused);
	}
}
