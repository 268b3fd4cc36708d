/*
 * Pairs a key code and input scope with pressed and released events; Pressed and Released raise
 * them only when subscribed, and Dispose or Clear drops every subscriber.
 */
using UnityEngine;

public class InputKey
{
	public KeyCode key;
	public InputManager.InputScope scope = InputManager.InputScope.Scene;

	public InputKey(KeyCode pKey)
	{
		key = pKey;
	}

	public delegate void InputKeyCallback();
	public event InputKeyCallback __pressed;
	public event InputKeyCallback __released;

	public void Dispose()
	{
		__pressed = null;
		__released = null;
	}

	public void Pressed()
	{
		if (__pressed != null)
		{
			__pressed();
		}
	}

	public void Released()
	{
		if (__released != null)
		{
			__released();
		}
	}

	public void Clear()
	{
		__pressed = null;
		__released = null;
	}
}
