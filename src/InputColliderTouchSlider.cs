/*
 * Slides an object in its parent's space along a straight track from its starting local position
 * to that position plus offset, following a dragged touch. Awake records the start as origin, and
 * Input_Pressed records how far the touch sits from the object's screen position. Each Update
 * while the touch is down projects the touch onto the offset direction and clamps it to the track.
 * It stores the progress along the track as ratio. Snap rounds ratio to snapCount steps on
 * release, or every frame when snapDragging is set, and the events report press, drag and release.
 */
using UnityEngine;
using System;

public class InputColliderTouchSlider : MonoBehaviour
{
	public		Camera				camera;
	public		Vector2				offset;
	public		int					snapCount;
	public		bool				snapDragging;
	[HideInInspector]
	public		float				ratio;
	[HideInInspector]
	public		float				ratioPrevious;
	
	private		InputColliderTouch	touch;
	[HideInInspector]
	public		Vector3				origin;
	private		Transform			_transform;
	private		Vector3				_temp_position;
	private 	Vector3				_temp_offset;
	private		Vector3				_position;
	private		Vector2				_delta;
	private		Vector3				_center_offset;

	public event Action<GameObject>		__pressed;
	public event Action<GameObject> 	__released;
	public event Action<float>			__dragging;
//	-----------------------
	// Awake is called when the script instance is being loaded.
	protected void Awake()
	{
		_transform = transform;
		origin = _transform.localPosition;
	}
//	-----------------------	
	// Use this for initialization
	protected void Start ()
	{
		if(camera == null)
		{
			camera = UnityHelper.FindCameraUpTree(gameObject);
			camera = camera == null ? Camera.current : camera;
		}
		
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
		if(touch.down)
		{
			InputHelper.Tap_Position(ref _position);
			// Adding the press-time offset stops the handle from jumping so that its centre sits
			// under the finger.
			_position += _center_offset;
			_position.z = 0f;
			_position = camera.ScreenToWorldPoint(_position);
			_position.z = 0f;
			// The touch is moved into the parent's space, which is the space origin and
			// localPosition use.
			_position = _transform.parent.InverseTransformPoint(_position);
			_position.z = origin.z;

			_temp_position.x = (_position.x - origin.x);
			_temp_position.y = (_position.y - origin.y);
			_temp_position.z = 0;
			_temp_position.Normalize();
			
			_temp_offset.x = offset.x;
			_temp_offset.y = offset.y;
			_temp_offset.z = 0;
			_temp_offset.Normalize();
			
			float cosAngle = Vector3.Dot(_temp_offset, _temp_position); //cosAngle is also known as ValuationRatio
			// The dot product of the two unit vectors is the cosine between them, and times the
			// clamped distance it gives the touch's projection onto the track. With origin (0,0),
			// offset (2,0) and a touch at (1.5,1), the cosine is 0.832 and the distance 1.803.
			// That makes delta.x 1.5 and ratio 0.75.
			float range = Mathf.Clamp(Vector3.Distance(_position, origin), 0f, offset.magnitude);
			
			Range xRange = new Range(0f, offset.x);
			Range yRange = new Range(0f, offset.y);
			// Each axis is clamped with a Range from 0 to that axis of offset.
			_delta.x = xRange.Clamp(_temp_offset.x * cosAngle * range);
			_delta.y = yRange.Clamp(_temp_offset.y * cosAngle * range);

			_position.x = origin.x + _delta.x;
			_position.y = origin.y + _delta.y;
			
			ratioPrevious = ratio;
			// Taking a magnitude means ratio is never negative, whatever the direction of offset.
			ratio = _delta.magnitude / offset.magnitude;
			
			if(snapDragging)
			{
				// Snap calls Set, which rewrites _position with the snapped point, so the
				// assignment below places the snapped position.
				Snap(snapCount);
			}
			
			_transform.localPosition = _position;
			
			if(__dragging != null) __dragging(ratio);
		}
	}
//	-----------------------
	public void Set(float pRatio, bool pSoft = false)
	{
		ratio = pRatio;
		_position.x = origin.x + (ratio * offset.x);
		_position.y = origin.y + (ratio * offset.y);
		_position.z = origin.z;
		_transform.localPosition = _position;
		
		if(!pSoft && __dragging != null) __dragging(ratio);
	}
//	-----------------------
	public void Snap()
	{
		Snap(snapCount);
	}
//	-----------------------
	public void Snap(int xSnapCount)
	{
		// A zero or negative count leaves ratio unchanged.
		if(xSnapCount > 0)
		{
			// Snap to step.
			ratio = (Mathf.Round(ratio * xSnapCount)) / xSnapCount;
			Set(ratio);
		}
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
		
		if(touch.down)
		{
			// Resetting a held touch keeps Update from moving the handle after it is disabled.
			touch.Reset();
		}
	}
//	-----------------------
	/// <summary>
	/// Add Touch to Touch-Collider-Manager.
	/// </summary>
	protected virtual void Input_Set()
	{
		// A Collider2D takes precedence over a 3D collider, and release and cancel share
		// Input_Released, so both snap.
		touch = InputManager.Collider_Add(GetComponent<Collider2D>() == null ? GetComponent<Collider>() : null,
												GetComponent<Collider2D>() != null ? GetComponent<Collider2D>() : null,
												camera,
												Input_Pressed,
												Input_Released,
												Input_Released);
	}
//	-----------------------
	/// <summary>
	///  Clear Touch from Touch-Collider-Manager if it exists.
	/// </summary>		
	protected virtual void Input_Clear()
	{
		InputManager.Collider_Remove(touch);
	}
//	-----------------------
	protected virtual void Input_Pressed()
	{
		int index = InputManager.Collider_IndexFromID(touch.id);
		// If the touch id is not found, the old centre offset stays and __pressed is not fired.
		if(index >= 0)
		{
			_center_offset = camera.WorldToScreenPoint(transform.position) - InputHelper.Tap_Position(index);
			_center_offset.z = 0;
			
			// Fire callback.
			if(__pressed != null) __pressed(gameObject);
		}
	}
//	-----------------------	
	protected virtual void Input_Released()
	{
		Snap(snapCount);
		
		// Fire callback.
		if(__released != null) __released(gameObject);
	}
}
