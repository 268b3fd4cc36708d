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

		if (Input.inputString.Length > 0)
		{
			text += Input.inputString;
			if (__changed != null) __changed(gameObject, text);
		}
	}

	private void Input_Released()
	{
		focused = !focused;
		if (__focus != null) __focus(gameObject, focused);
	}
}
