/*
 * Drags target with the pointer while this object's collider is held, clamping each axis to its
 * range. Start registers the collider with InputManager, and the press callback records where the
 * pointer started. Each Update while the touch is down moves target by the pointer's change since
 * the last frame, measured in target's parent space. Focus places target directly.
 */
using UnityEngine;

public class InputColliderTouchDragger : MonoBehaviour
{
	public GameObject target;
	public Camera localCamera;
	public Range rangeX;
	public Range rangeY;

	private InputColliderTouch touch;
	/// <summary>
	/// Kept apart from touch so that a Disable called before Start still takes effect once the
	/// touch exists.
	/// </summary>
	private bool touchActive = true;
	private Vector3 positionPrevious;

	protected virtual void Start()
	{
		if (localCamera == null) localCamera = UnityHelper.FindCameraUpTree(gameObject);

		touch = InputManager.Collider_Add(GetComponent<Collider2D>() == null ? GetComponent<Collider>() : null, GetComponent<Collider2D>(), localCamera, Input_Pressed);
		touch.active = touchActive;
	}

	protected virtual void OnDestroy()
	{
		InputManager.Collider_Remove(touch);
	}

	protected virtual void Update()
	{
		if (touch != null && touch.down)
		{
			Vector3 position = Position();
			Move(target.transform.localPosition + position - positionPrevious, false);
			positionPrevious = position;
		}
	}

	public void Focus(Vector3 pOffset, Vector3 pPosition)
	{
		Move(pPosition + pOffset, true);
	}

	public void Enable()
	{
		touchActive = true;
		if (touch != null) touch.active = true;
	}

	public void Disable()
	{
		touchActive = false;
		if (touch != null)
		{
			touch.active = false;
			touch.Reset();
		}
	}

	/// <summary>
	/// An axis with zero range distance stays put while dragging and is set as given only when
	/// pFree is true, as it is from Focus.
	/// </summary>
	private void Move(Vector3 pPosition, bool pFree)
	{
		Vector3 position = target.transform.localPosition;
		if (rangeX.distance != 0f) position.x = rangeX.Clamp(pPosition.x);
		else if (pFree) position.x = pPosition.x;
		if (rangeY.distance != 0f) position.y = rangeY.Clamp(pPosition.y);
		else if (pFree) position.y = pPosition.y;
		target.transform.localPosition = position;
	}

	private Vector3 Position()
	{
		Vector3 position = InputHelper.Tap_Position(Mathf.Max(0, InputManager.Collider_IndexFromID(touch.id)));
		position.z = 0f;
		position = localCamera.ScreenToWorldPoint(position);
		return target.transform.parent != null ? target.transform.parent.InverseTransformPoint(position) : position;
	}

	private void Input_Pressed()
	{
		positionPrevious = Position();
	}
}
