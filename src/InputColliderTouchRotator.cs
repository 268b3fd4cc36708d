/*
 * Turns a touch dragged around an object into a z rotation about the object's own position, as for
 * a knob or dial. Input_Pressed stores the vector from the centre to the touch and the current z
 * angle. Each Update while the touch is down measures the signed angle from that start vector to
 * the current one and adds the stored angle. It then optionally clamps and snaps the result and
 * writes it into the local euler angles. Release or cancel snaps to the nearest of snapCount
 * steps, and the events report press, drag and release.
 */
using UnityEngine;
using System;

public class InputColliderTouchRotator : MonoBehaviour
{
	public		Camera				localCamera;
	public		bool				limit;
	public		Range				angularRange;
	public		int					snapCount;
	public		bool				snapDragging;
	[HideInInspector]
	public		float				angle;
	[HideInInspector]
	public		float				anglePrevious;
	
	private		InputColliderTouch	touch;
	private		Transform			_transform;
	private		Vector3				_eular;
	private		float				inputOffset;
	private		Vector3				inputPositionStart;
	private		Vector3				inputPosition;
	
	public event Action<GameObject>			__pressed;
	public event Action<GameObject> 		__released;
	public event Action<float, float>		__dragging;
//	-----------------------
	// Awake is called when the script instance is being loaded.
	protected void Awake()
	{
		_transform = transform;
		// The cached euler keeps the x and y rotation, so later writes change only z.
		_eular = _transform.localEulerAngles;
	}
//	-----------------------	
	// Use this for initialization
	protected void Start ()
	{
		// Need to find a camera that points at world to transform location, to make TouchPosition world.
		if(localCamera == null)
		{
			localCamera = UnityHelper.FindCameraUpTree(gameObject);
			localCamera = localCamera == null ? Camera.current : localCamera;
		}

		// Starting from the current z lets a dial placed at an angle keep that angle until it is
		// touched.
		angle = anglePrevious = _transform.localEulerAngles.z;
		Input_Set();
	}
//	-----------------------	
	// OnDestroy is called when the MonoBehaviour will be destroyed.		
	protected void OnDestroy()
	{
		Input_Clear();
	}
//	-----------------------	
	// Update is called once per frame
	protected void Update()
	{
		bool snapped = false;
		
		if(touch.down)
		{
			GetTouchPoint(ref inputPosition);
						
			// Vector3.Angle gives only 0 to 180 degrees, so the sign of the cross product's z
			// picks the direction. A start of (1,0,0) and a current point of (0,1,0) give +90, and
			// an offset of 30 makes 120.
			float newAngle = Vector3.Angle(inputPositionStart, inputPosition);
			Vector3 cross = Vector3.Cross(inputPositionStart, inputPosition);
			newAngle *= Mathf.Sign(cross.z);
			newAngle += inputOffset;
			newAngle = MathHelper.EulerWrap360(newAngle);
			
			if(limit)
			{
				// Clamp Input to range.
				newAngle = angularRange.Clamp(newAngle);
			}
			
			anglePrevious = angle;
			angle = newAngle;
			
			if(snapDragging)
			{
				// Snap goes through Set, which writes the rotation and fires __dragging itself, so
				// after a snap the block below is skipped.
				snapped = Snap(snapCount);
			}
			
			if(!snapped)
			{
				// Set Input Rotation.
				_eular.z = angle;
				_transform.localEulerAngles = _eular;
				// Fire callback.
				if(__dragging != null) __dragging(angle, angle - anglePrevious);
			}
		}
	}
//	-----------------------
	// TouchPoint in world space.
	private void GetTouchPoint(ref Vector3 pPosition)
	{
		InputHelper.Tap_Position(ref pPosition);
		pPosition = localCamera.ScreenToWorldPoint(pPosition);
		// Subtracting the object's position and zeroing z leaves a vector in the XY plane from the
		// centre to the touch, which is what the angle math compares.
		pPosition = pPosition - _transform.position;
		pPosition.z = 0;
	}
//	-----------------------
	public void Set(float pAngle, bool pSoft = false)
	{
		anglePrevious = angle;
		angle = pAngle;
		
		_eular.z = angle;
		_transform.localEulerAngles = _eular;
		
		if(!pSoft && __dragging != null) __dragging(angle, angle - anglePrevious);
	}
//	-----------------------
	public bool Snap()
	{
		return Snap(snapCount);
	}
//	-----------------------
	public bool Snap(int xSnapCount)
	{
		bool snapped = false;
		
		// A count of 0 or 1 leaves the angle unchanged and returns false.
		if(xSnapCount > 1)
		{
			// Snap to step.
			float step = 360f / xSnapCount;
			// With snapCount 4 the step is 90. An angle of 130 gives 1 plus round(40/90)=0, so 90;
			// an angle of 140 gives 1 plus round(50/90)=1, so 180.
			float value = (Mathf.Floor(angle / step) + Mathf.Round((angle % step) / step)) * step;
			value = MathHelper.EulerWrap360(value);
			Set(value);
			snapped = true;
		}
		
		return snapped;
	}
//	-----------------------
	public virtual void Enable()
	{
		touch.active = true;
	}
//	-----------------------
	public virtual void Disable()
	{
		touch.active = false;
	}
//	-----------------------
	public virtual void Canceled()
	{
		Snap(snapCount);
		
		if(touch != null)
		{
			touch.Canceled();
		}
	}
//	-----------------------
	/// <summary>
	/// Add Touch to Touch-Collider-Manager.
	/// </summary>
	public virtual void Input_Set()
	{
		// A Collider2D, when present, wins, and the 3D collider is passed only when there is none.
		// Release and cancel both go to Input_Released, so a cancelled drag still snaps and fires
		// __released.
		touch = InputManager.Collider_Add(GetComponent<Collider2D>() == null ? GetComponent<Collider>() : null,
												GetComponent<Collider2D>() != null ? GetComponent<Collider2D>() : null,
												localCamera,
												Input_Pressed,
												Input_Released,
												Input_Released);
	}
//	-----------------------
	/// <summary>
	///  Clear Touch from Touch-Collider-Manager if it exists.
	/// </summary>		
	public virtual void Input_Clear()
	{	
		InputManager.Collider_Remove(touch);
	}
//	-----------------------
	protected virtual void Input_Pressed()
	{
		GetTouchPoint(ref inputPositionStart);
		// Using the current rotation as the offset turns the dial relative to where it already
		// stands, instead of jumping to the touch direction.
		inputOffset = _transform.localEulerAngles.z;
		inputOffset = MathHelper.EulerWrap360(inputOffset);
		anglePrevious = angle;
		
		// Fire callback.
		if(__pressed != null) __pressed(gameObject);
	}
//	-----------------------	
	protected virtual void Input_Released()
	{
		Snap(snapCount);
		
		// Fire callback.
		if(__released != null) __released(gameObject);
	}
}
