/*
 * A persistent MonoBehaviour singleton that boots the shared managers and drives per-frame work.
 * Init creates it from a Resources prefab when no instance exists. Awake destroys any second copy,
 * keeps the first across scene loads, initialises EventManager, InputManager and OOPManager,
 * registers the Log, Pause and Resume events and spawns the startUp prefabs as children. Each
 * Update fires __update subscribers, ticks OOPManager and runs any Wait callbacks that are due.
 * OnSceneChange clears scene-scoped waits, events, input and bundles, and OnDestroy flushes the
 * global scopes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class Global : MonoBehaviour
{
    public const string RESOURCE_PREFAB = "Global";
    public const string NAME = "_global";
	public static Global instance;
    public static Scene scene;

    public enum Scope
    {
        Global,
        Scene
    }

    public delegate void UpdateDelegate();
    [field: HideInInspector]
    public event UpdateDelegate __update;

    public GameObject[] startUp;
    public GlobalBuildSettings settings;

    /// <summary>
    /// waiters holds pending callbacks, and _waiters stages the ones due this frame, so the
    /// callbacks run after the scan and can call Wait or Wait_Remove without disturbing the loop
    /// over waiters.
    /// </summary>
    private List<WaitItem> waiters = new List<WaitItem>();
    private List<WaitItem> _waiters = new List<WaitItem>();

    public const string EVENT_LOG = "Log";
    public const string EVENT_WAIT = "Wait";
    public const string EVENT_PAUSE = "Pause";
    public const string EVENT_RESUME = "Resume";
    private EventObject eventPause, eventResume;

    public void Awake()
    {
        // A later copy removes itself at once, before it initialises any manager a second time or
        // replaces instance.
        if (instance != null)
        {
            Debug.Log("GLOBAL SUICIDE");
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        // The managers are initialised before Events_Set, which registers its events through
        // EventManager.
        EventManager.Init(); 
        InputManager.Init();
        OOPManager.Init();
		Events_Set();
        StartUp();
    }

    public void Update()
    {
        if(__update!= null) __update();
        OOPManager.Update();
        Wait_Update();
    }

    public void OnGUI()
    {
        InputManager.Process();
    }

    public void LateUpdate()
    {
    }

    public void OnDestroy()
    {
        // A duplicate destroyed in Awake also reaches OnDestroy; this check stops it from flushing
        // the live instance's global state.
        if (instance != this) return;
        EventManager.Flush(EventManager.EventScope.Global);
        InputManager.Flush(InputManager.InputScope.Global);
        BundleManager.Flush();
    }
    public void OnApplicationPause(bool pPaused)
    {
		// eventPause and eventResume are assigned in Events_Set during Awake.
		if(pPaused) eventPause.Call();
		else if(!pPaused) eventResume.Call();
    }

    private void StartUp()
    {
        for (int i = 0; i < startUp.Length; i++)
        {
            GameObject go = Instantiate(startUp[i]) as GameObject;
            go.transform.parent = transform;
            // Example: a prefab named Audio clones as "Audio(Clone)", which is lower-cased to
            // "audio(clone)" and becomes "_audio".
            go.name = "_" + go.name.ToLower().Replace("(clone)", string.Empty);
            DontDestroyOnLoad(go);
        }
    }

    public WaitItem Wait(float pDelay, Action pEvent)
    {
        // Stores an absolute due time. An item fires on the first Update where Time.time has
        // passed it, so a delay of 0 runs on the next frame at the earliest.
        WaitItem wait = new WaitItem(Time.time + pDelay, pEvent);
        waiters.Add(wait);
        return wait;
    }

    public class WaitItem
    {
        public float time;
        public Action action;
        public Scope scope;
        public bool active;

        public WaitItem(float pTime, Action pAction)
        {
            time = pTime;
            action = pAction;
            // New waits default to Scene scope, so OnSceneChange drops them unless scope is set to
            // Global.
            scope = Scope.Scene;
            active = true;
        }
    }

    private void Wait_Update()
    {
        for (int i = 0; i < waiters.Count; i++)
        {
            // Inactive items stay in the list without firing; i-- makes up for RemoveAt shifting
            // the next item into the current slot.
            if (waiters[i].active && waiters[i].time < Time.time)
            {
                _waiters.Add(waiters[i]);
                waiters.RemoveAt(i);
                i--;
            }
        }
        if (_waiters.Count > 0)
        {
            for (int i = 0; i < _waiters.Count; i++)
            {
                _waiters[i].action();
                _waiters[i] = null;
            }
            _waiters.Clear();
        }
    }

    public void Wait_Remove(WaitItem pItem)
    {
        waiters.Remove(pItem);
        pItem = null;
    }

    private void Wait_Flush(Scope pScope)
    {
        waiters.RemoveAll(oFind => oFind.scope == pScope);
    }

    private void Events_Set()
    {
		EventObject eventObj = EventManager.RegisterEvent(EVENT_LOG);
        eventObj.scope = EventManager.EventScope.Global;

		eventPause = EventManager.RegisterEvent(EVENT_PAUSE);
		eventPause.scope = EventManager.EventScope.Global;
		
		eventResume = EventManager.RegisterEvent(EVENT_RESUME);
		eventResume.scope = EventManager.EventScope.Global;

        EventManager.AddListener(EVENT_LOG, Event_Log);
    }

    public void Events_Delayed(float pTime, string pEventName, object pParameter)
    {
        // The event is looked up by name when the callback runs rather than when it is scheduled,
        // and nothing happens if it is missing by then.
        OOPManager.Add(pTime, ()=> { EventObject e = EventManager.Get(pEventName); if (e != null) e.Call(pParameter); },false);
    }

    public void Events_OOP(string pEventName, object pParameter)
    {
        // An empty name returns without scheduling anything; unlike Events_Delayed, a missing
        // event is reported with a warning when the callback runs.
        if (pEventName.Length <= 0) return;
        OOPManager.Add(1, () => 
        {
            EventObject e = EventManager.Get(pEventName);
            if (e != null) e.Call(pParameter);
            else Debug.LogWarning("OOPEvent : Event does not exist : " + pEventName);
        },true);
    }

    private void Event_Log(object pMessage)
    {
        // The cast expects a string parameter and throws for any other type.
        Debug.Log((string)pMessage);
    }

	public static void Init()
	{
        if(instance == null)
        {
            GameObject prefab = Resources.Load(RESOURCE_PREFAB) as GameObject;
            GameObject go = Instantiate(prefab) as GameObject;
            go.name = NAME;
            DontDestroyOnLoad(go);
        }
    }

    /// <summary>
    /// Static so it can run even with no instance; in that case the Wait flush is skipped but the
    /// managers are still cleared.
    /// </summary>
    public static void OnSceneChange()
    {
        if(instance != null)
        {
            instance.Wait_Flush(Scope.Scene);
        }
        EventManager.Flush(EventManager.EventScope.Scene);
        InputManager.Flush(InputManager.InputScope.Scene);
        OOPManager.Flush();
        BundleManager.Flush(BundleManager.Scope.Scene);
        Resources.UnloadUnusedAssets();
    }
}
