using System;
using UnityEngine;

public class InputColliderTouchKeyboardBinder : MonoBehaviour
{
	public event Action<GameObject, string> __changed;
	public event Action<GameObject, bool> __focus;

	private InputColliderTouch touch;
	private bool focused;

	protected virtual void Start()
	{
		touch = InputManager.Collider_Add(GetComponent<Collider2D>() == null ? GetComponent<Collider>() : null, GetComponent<Collider2D>(), UnityHelper.FindCameraUpTree(gameObject), null, Input_Released);
	}

	protected virtual void OnDestroy()
	{
		InputManager.Collider_Remove(touch);
	}

	private void Input_Released()
	{
		focused = !focused;
		if (__focus != null) __focus(gameObject, focused);
	}
}
