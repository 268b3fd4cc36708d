/*
 * Turns this object's collider into a text field. Each release on the collider toggles focus.
 * While focused, Update appends typed characters to text, drops one on backspace and reports each
 * change through __changed. Enter, Return or a touch beginning outside the collider toggles focus
 * off, and every toggle is reported through __focus.
 */
using System;
using UnityEngine;

public class InputColliderTouchKeyboardBinder : MonoBehaviour
{
	public event Action<GameObject, string> __changed;
	public event Action<GameObject, bool> __focus;

	private InputColliderTouch touch;
	private Camera camera;
	private bool focused;
	private string text = "";

	protected virtual void Start()
	{
		camera = UnityHelper.FindCameraUpTree(gameObject);
		touch = InputManager.Collider_Add(GetComponent<Collider2D>() == null ? GetComponent<Collider>() : null, GetComponent<Collider2D>(), camera, null, Input_Released);
	}

	protected virtual void OnDestroy()
	{
		InputManager.Collider_Remove(touch);
	}

	protected virtual void Update()
	{
		if (!focused) return;

		foreach (Touch t in Input.touches)
		{
			if (t.phase == TouchPhase.Began && !InputManager.Collider_In(camera, t.position, touch.collider, touch.collider2D))
			{
				Input_Released();
				return;
			}
		}

		foreach (char c in Input.inputString)
		{
			if (c == '\n' || c == '\r')
			{
				Input_Released();
				return;
			}
			// Backspace on empty text leaves it empty.
			text = c == '\b' ? text.Substring(0, Math.Max(text.Length - 1, 0)) : text + c;
			if (__changed != null) __changed(gameObject, text);
		}
	}

	private void Input_Released()
	{
		focused = !focused;
		if (__focus != null) __focus(gameObject, focused);
	}
}
