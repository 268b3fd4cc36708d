/*
 * Base scene controller. Awake initialises Global, makes this the current scene and registers the
 * pause, loading and loaded events, the last two in global scope. On the first Update it fires
 * loading at 1 and then loaded, once only. Pause and Resume set paused and fire the pause event
 * with the new state. OnDestroy tells Global the scene is changing.
 */
using UnityEngine;

public class Scene : MonoBehaviour
{
	public const string EVENT_PAUSED = "Scene_Paused";
	public const string EVENT_LOADING = "Scene_Loading";
	public const string EVENT_LOADED = "Scene_Loaded";

	public bool paused { get; private set; }

	private EventObject eventPaused, eventLoading, eventLoaded;
	private bool loaded;

	public virtual void Awake()
	{
		Global.Init();
		Global.scene = this;

		eventPaused = EventManager.RegisterEvent(EVENT_PAUSED);
		eventLoading = EventManager.RegisterEvent(EVENT_LOADING);
		eventLoading.scope = EventManager.EventScope.Global;
		eventLoaded = EventManager.RegisterEvent(EVENT_LOADED);
		eventLoaded.scope = EventManager.EventScope.Global;
	}

	protected virtual void Update()
	{
		// The load events wait for the first Update, so every Awake and Start in the scene has run
		// and subscribed first.
		if (loaded) return;

		loaded = true;
		eventLoading.Call(1f);
		eventLoaded.Call();
	}

	public virtual void OnDestroy()
	{
		Global.OnSceneChange();
		Global.scene = null;
	}

	public void Pause()
	{
		paused = true;
		eventPaused.Call(true);
	}

	public void Resume()
	{
		paused = false;
		eventPaused.Call(false);
	}
}
