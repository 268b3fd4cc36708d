/*
 * Keeps a static registry that maps names to EventObject instances. RegisterEvent and AddListener
 * create an event the first time a name is used. For unknown names, Get returns null and
 * RemoveListener does nothing, so callers of Get must check for null. Flush disposes and removes
 * every event of one scope. New events start in Scene scope unless changed.
 */
using System;
using System.Collections.Generic;

public static class EventManager
{
	public enum EventScope
	{
		Global,
		Scene
	}

	private static Dictionary<string, EventObject> events = new Dictionary<string, EventObject>();

	public static void Init()
	{
	}

	public static EventObject RegisterEvent(string pName)
	{
		EventObject e = Get(pName);
		if (e == null)
		{
			e = new EventObject(pName);
			events.Add(pName, e);
		}
		return e;
	}

	public static EventObject Get(string pName)
	{
		EventObject e;
		return events.TryGetValue(pName, out e) ? e : null;
	}

	public static void AddListener(string pName, Action<object> pListener)
	{
		RegisterEvent(pName).AddListener(pListener);
	}

	public static void RemoveListener(string pName, Action<object> pListener)
	{
		EventObject e = Get(pName);
		if (e != null) e.RemoveListener(pListener);
	}

	public static void Flush(EventScope pScope)
	{
		// Iterates over a copy of the values, because removing from the dictionary while
		// enumerating it would throw.
		foreach (EventObject e in new List<EventObject>(events.Values))
		{
			if (e.scope == pScope)
			{
				e.Dispose();
				events.Remove(e.name);
			}
		}
	}
}
