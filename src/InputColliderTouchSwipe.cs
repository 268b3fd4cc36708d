/*
 * Tells taps from swipes for a touch that starts on one collider and must reach another. A press
 * on swipeColider resets tracking and tests whether the touch is over hitColider. Each Update
 * while the touch is active and down adds up movement in screen-height units and keeps a smoothed
 * velocity. It also sweeps the path since the last frame for the hit collider. On release,
 * reaching the hit collider without moving counts as a tap and with movement as a swipe; a cancel
 * reports only swipes.
 */
using UnityEngine;
using System;

public class InputColliderTouchSwipe : MonoBehaviour
{
	/// <summary>
	/// This is compared with the sum of squared per-frame moves in screen heights, so a single
	/// frame moving about 0.0045 of the screen height passes it.
	/// </summary>
	private const float SQR_DISTANCE_THRESHOLD = 0.00002f;
	
	public Camera				camera;
	public UnityEngine.Object	swipeColider;
	public UnityEngine.Object	hitColider;
	public bool					dontFindCamera;
	protected		InputColliderTouch	touch;
	protected		Collider			colliderHit;
	protected		Collider2D			colliderHit2D;
	private			bool				collided;
	private			bool				swiping;
	private			bool				velocityInit;
	private 		float				sqrDistance;

	public 			float			maxStepDistance	= 0.1f;	
	protected 		float			screenMulti = 1;	
	private			Vector3			screenPosition;
	private 		Vector3			touchPosition;
	private 		Vector3			touchPositionPrevious;
	private 		Vector3			touchDelta;
	private 		Vector3			velocity;
	
	public event Action<GameObject, bool>	__pressed;
	public event Action<GameObject>			__tapped;
	public event Action<GameObject, Vector3>	__swiped;
	public event Action<GameObject, Vector3>	__swiping;
//	-----------------------
	// Use this for initialization
	protected virtual void Start ()
	{
		if(camera == null && !dontFindCamera)
		{
			camera = UnityHelper.FindCameraUpTree(gameObject);
			camera = camera == null ? Camera.current : camera;
		}
		
		// Dividing by the screen height keeps distances and maxStepDistance independent of
		// resolution.
		screenMulti = 1f / Screen.height;
		
		if(hitColider is Collider2D) 	
		{
			colliderHit2D = hitColider as Collider2D;
		}
		
		if(hitColider is Collider) 	
		{
			colliderHit = hitColider as Collider;
		}
		
		Input_Set();
	}
//	-----------------------	
	// OnDestroy is called when the MonoBehaviour will be destroyed.		
	protected virtual void OnDestroy()
	{
		Input_Clear();
	}
//	-----------------------	
	// Update is called once per frame
	protected virtual void Update()
	{
		if(touch.active && touch.down)
		{
			touchPositionPrevious = touchPosition;
			
			InputHelper.Tap_Position(ref screenPosition);
			touchPosition = (screenPosition * screenMulti);
			touchDelta = (touchPosition - touchPositionPrevious);
			
			float deltaMagnitude = touchDelta.sqrMagnitude;
			
			sqrDistance += deltaMagnitude;
			
			// After the first frame, each new per-frame velocity is averaged with the previous
			// value, which follows recent movement while damping jitter.
			velocity = velocityInit ? (velocity + touchDelta / Time.deltaTime) * 0.5f : touchDelta / Time.deltaTime;
			velocityInit = true;
			
			if(!swiping)
			{
				// If distance no longer null we are swiping.
				if(sqrDistance > SQR_DISTANCE_THRESHOLD)
				{
					swiping = true;
				}
			}
			
			if(!collided)
			{
				// Long moves are split so that a fast swipe cannot pass over the hit collider
				// between frames. A move of 0.35 with maxStepDistance 0.1 gives 4 checks spaced
				// 0.0875 apart.
				int steps = Mathf.CeilToInt(touchDelta.magnitude / maxStepDistance);
				if(steps <= 1)
				{
					// Collider in just pass already converted touch.
					collided = InputManager.Collider_In(camera, screenPosition, colliderHit, colliderHit2D);
				}
				else
				{
					// Check between last touch position and current touch position (using steps).
					Vector3 delta = touchDelta / steps;
					for(int i = 0; i < steps && !collided; i++)
					{
						// Dividing by screenMulti turns the interpolated point back into pixels
						// for the collider test.
						collided = InputManager.Collider_In(camera, (touchPositionPrevious + (delta * (i + 1))) / screenMulti, colliderHit, colliderHit2D);
					}
				}
			}
			
			// Once both flags hold, __swiping fires every frame with the smoothed velocity.
			if(collided && swiping)
			{
				if(__swiping != null) __swiping(gameObject, velocity);
			}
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
	}
//	-----------------------
	protected virtual void Input_Set()
	{
		// The swipe object is passed as whichever of Collider or Collider2D it is.
		touch = InputManager.Collider_Add(swipeColider is Collider ? swipeColider as Collider : null,
												swipeColider is Collider2D ? swipeColider as Collider2D : null,
												camera,
												Input_Pressed,
												Input_Released,
												Input_Canceled);
	}
//	-----------------------
	protected virtual void Input_Clear()
	{
		InputManager.Collider_Remove(touch);
	}
//	-----------------------
	protected virtual void Input_Pressed()
	{
		screenPosition = InputHelper.Tap_Position();
		// Setting previous and current to the same point makes the first delta measured from the
		// press point.
		touchPosition = touchPositionPrevious = (screenPosition * screenMulti);
		velocity = Vector3.zero;
		sqrDistance = 0;
		collided = false;
		swiping = false;
		velocityInit = false;
		
		// Collider in just pass already converted touch.
		if(!collided) collided = InputManager.Collider_In(camera, screenPosition, colliderHit, colliderHit2D);
				
		if(__pressed != null) __pressed(gameObject, collided);
	}
//	-----------------------	
	protected virtual void Input_Released()
	{
		// Nothing is reported if the touch never reached the hit collider.
		if(collided)
		{
			if(!swiping && __tapped != null)
			{
				__tapped(gameObject);
			}
			
			if(swiping && __swiped != null)
			{
				__swiped(gameObject, velocity);
			}
		}
	}
//	-----------------------
	protected virtual void Input_Canceled()
	{
		if(collided && swiping)
		{
			if(__swiped != null) __swiped(gameObject, velocity);
		}
	}
}
