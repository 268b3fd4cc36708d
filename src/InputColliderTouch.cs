/*
 * Touch record that InputManager keeps for one collider. It holds either a 3D or a 2D collider,
 * the finger ID that pressed it and whether it is held, and it raises press, release and cancel
 * events. The manager skips records whose active flag is false.
 */
using UnityEngine;

public class InputColliderTouch
{
	public delegate void InputColliderTouchCallback();

	public event InputColliderTouchCallback __pressed;
	public event InputColliderTouchCallback __released;
	public event InputColliderTouchCallback __canceled;

	public Collider collider;
	public Collider2D collider2D;
	/// <summary>
	/// The finger ID from the press; InputManager matches it on pointer up to find this record.
	/// </summary>
	public int id;
	public bool down;
	public bool active = true;

	public InputColliderTouch(Collider pCollider)
	{
		collider = pCollider;
	}

	public InputColliderTouch(Collider2D pCollider)
	{
		collider2D = pCollider;
	}

	public void Pressed(int pID)
	{
		down = true;
		id = pID;
		if (__pressed != null) __pressed();
	}

	public void Released()
	{
		down = false;
		if (__released != null) __released();
	}

	public void Canceled()
	{
		down = false;
		if (__canceled != null) __canceled();
	}

	public void Reset()
	{
		down = false;
	}

	/// <summary>
	/// Clears all subscribers, so no callback fires from this record afterwards.
	/// </summary>
	public void Dispose()
	{
		__pressed = null;
		__released = null;
		__canceled = null;
		down = false;
	}
}
