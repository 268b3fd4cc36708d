/*
 * MonoBehaviour that registers its own collider with InputManager at Start and re-raises the
 * press, release and cancel callbacks as GameObject events. It uses the nearest camera up its
 * parent chain unless localCamera is set. Enable and Disable toggle the record's active flag, and
 * the choice is remembered if made before Start.
 */
using System;
using UnityEngine;

public class InputColliderTouchButton : MonoBehaviour
{
	public Camera localCamera;

	public event Action<GameObject> __pressed;
	public event Action<GameObject> __released;
	public event Action<GameObject> __canceled;

	protected InputColliderTouch touch;
	/// <summary>
	/// Holds the enabled state until Start creates the touch record, which then copies it.
	/// </summary>
	private bool touchActive = true;

	protected virtual void Start()
	{
		// If no camera is found up the tree either, Collider_Add falls back to Camera.main.
		if (localCamera == null) localCamera = UnityHelper.FindCameraUpTree(gameObject);

		// The 3D collider is passed only when there is no 2D collider, so an object with both
		// registers as 2D.
		touch = InputManager.Collider_Add(GetComponent<Collider2D>() == null ? GetComponent<Collider>() : null, GetComponent<Collider2D>(), localCamera, Input_Pressed, Input_Released, Input_Canceled);
		touch.active = touchActive;
	}

	protected virtual void OnDestroy()
	{
		// Collider_Remove ignores null, so destroying the button before Start ran does nothing
		// here.
		InputManager.Collider_Remove(touch);
		touch = null;
	}

	public virtual void Enable()
	{
		touchActive = true;
		if (touch != null) touch.active = true;
	}

	public virtual void Disable()
	{
		touchActive = false;
		if (touch != null) touch.active = false;
	}

	protected virtual void Input_Pressed()
	{
		if (__pressed != null) __pressed(gameObject);
	}

	protected virtual void Input_Released()
	{
		if (__released != null) __released(gameObject);
	}

	protected virtual void Input_Canceled()
	{
		if (__canceled != null) __canceled(gameObject);
	}
}
