/*
 * Turns touches, arrow keys and the jump button into PlayGlobal.level.playerInput each frame. A
 * single touch steers by screen half. More than two touches clear the input. A swipe starts on the
 * first one-touch frame and ends when every finger lifts. It is judged by its vertical world-space
 * travel, and only if it lasted no longer than swipeTime.
 */
using UnityEngine;
using Prime31;
public class PlayerInputManager : MonoBehaviour
{
	//touch
    public InputColliderTouchButton jumpBtn;
	
	private int numTouches = 0;
	private Vector3 swipePosition;
	private bool swipeStarted;
	private float swipeTimer;
	private float swipeStartYpost;
	private float swipeEndYpost;
	public float swipeSuccessDistance = 25f;
	public float swipeTime = 0.3f;
	private bool pauseIt = true;
	
	void Start()
	{
		jumpBtn.__pressed += Jump;
	}
	
	void OnDestroy()
	{
		jumpBtn.__pressed -= Jump;
	}
	
	private void Jump(GameObject pCaller)
	{
		PlayGlobal.level.playerInput = PlayLevel.PlayerInput.SwipeUp;
	}
	
	void Update ()
	{
		
		numTouches = Input.touchCount;
		// The screen is split at half its width: on a 1080-pixel-wide screen, x < 540 steers left.
		// A single touch therefore steers while a swipe is also being tracked.
		if((InputHelper.Tap_Position().x < Screen.width/2f && numTouches == 1) || 
			Input.GetKey(KeyCode.LeftArrow))
		{
			PlayGlobal.level.playerInput = PlayLevel.PlayerInput.Left;
		}

		else if((InputHelper.Tap_Position().x >= Screen.width/2f && numTouches == 1) || 
				Input.GetKey(KeyCode.RightArrow))
		{
		
			PlayGlobal.level.playerInput = PlayLevel.PlayerInput.Right;
		}
		
		else if( numTouches > 2 )
		{
			PlayGlobal.level.playerInput = PlayLevel.PlayerInput.None;
		}

		else if(numTouches == 0)
		{
			if( swipeStarted )
			{				
				swipeStarted = false;
				// swipeTimer only grows while the swipe is held, so a hold longer than swipeTime
				// (0.3 s by default) is dropped with no up or down input.
				if( swipeTimer <= swipeTime )
				{
					EvaluateSwipe( swipeEndYpost );
				}				
				swipeTimer = 0;
				swipeEndYpost = 0;								
			}
			else
			{
				PlayGlobal.level.playerInput = PlayLevel.PlayerInput.None;
			}
		}
		
		if (numTouches == 1 && !swipeStarted)
		{
			swipePosition = InputHelper.Tap_Position();
			// Start and end points are both turned into world space, so swipeSuccessDistance is
			// measured in world units, not pixels.
			swipePosition = PlayGlobal.gameCamera.GetComponent<Camera>().ScreenToWorldPoint(swipePosition);
			swipeStartYpost = swipePosition.y;
			
			swipeStarted = true;
		}
		
		SwipeUpdate();

		
	}
	
	void SwipeUpdate()
	{		
		if(swipeStarted)
		{
			swipePosition = InputHelper.Tap_Position();
			swipePosition = PlayGlobal.gameCamera.GetComponent<Camera>().ScreenToWorldPoint(swipePosition);
			swipeEndYpost = swipePosition.y;
			
			swipeTimer += Time.deltaTime;
		}
	}
	
	private void EvaluateSwipe( float endSwipePosition )
	{
			
		float difference = endSwipePosition - swipeStartYpost;
		// For example, a start y of 10 and an end y of 40 gives 30 ≥ 25, which is SwipeUp. An end
		// y of -20 gives -30 ≤ -25, which is SwipeDown.
		if( difference >= swipeSuccessDistance)
		{
			PlayGlobal.level.playerInput = PlayLevel.PlayerInput.SwipeUp;
			return;
		}
		else if( difference <= -swipeSuccessDistance )
		{
			PlayGlobal.level.playerInput = PlayLevel.PlayerInput.SwipeDown;			
			return;
		}
		else
		{
			PlayGlobal.level.playerInput = PlayLevel.PlayerInput.None;	
		}
		
		
	}
}
