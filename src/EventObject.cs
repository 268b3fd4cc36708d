/*
 * A named event with one multicast listener list, plus a scope that EventManager.Flush checks.
 */
using System;

public class EventObject
{
	public string name;
	public EventManager.EventScope scope = EventManager.EventScope.Scene;

	private event Action<object> __called;

	public EventObject(string pName)
	{
		name = pName;
	}

	public void AddListener(Action<object> pListener)
	{
		// Removing first keeps one subscription per delegate, so adding the same listener twice
		// still calls it only once.
		__called -= pListener;
		__called += pListener;
	}

	public void RemoveListener(Action<object> pListener)
	{
		__called -= pListener;
	}

	public void Call()
	{
		Call(null);
	}

	public void Call(object pData)
	{
		// If there are no listeners, the call is skipped.
		if (__called != null) __called(pData);
	}

	public void Dispose()
	{
		__called = null;
	}
}
