/*
 * Frame-driven multi-finger gestures. InputGuesture is a two-state machine. Process, called each
 * frame by its owner, runs ProcessIdle or ProcessStarted while active is set, and subclasses call
 * Start, Update and Stop to change state and fire the events. InputGuestureDrag starts when every
 * listed finger is down and their average lies in an area, then reports the average and its
 * change. InputGuesturePinch starts when every listed finger is down and reports the fingers' mean
 * distance from their centre and its change.
 */
using UnityEngine;

public class InputGuesture
{
	public delegate void InputGuestureCallback(InputGuesture pGuesture);	
//  ----------------------
	public enum State
	{ 
		Idle,
		Started
	}
//  ----------------------	
	
	public 	bool				active;
	public 	State				state;
	
	public event InputGuestureCallback	__start;
	public event InputGuestureCallback	__stop;
	public event InputGuestureCallback	__update;
//	----------------------
	public InputGuesture()
	{
		// A gesture starts inactive, so Process does nothing until the owner sets active.
		active = false;
		state = State.Idle;
	}
//	----------------------
	public virtual bool Process()
	{
		if(active)
		{
			switch(state)
			{
			case State.Idle:
				ProcessIdle();
				break;
				
			case State.Started:
				ProcessStarted();
				break;
				
			}
		}
		
		// This still returns true while started even if active is false, because only the
		// processing methods or Cancel change state.
		return state != State.Idle;
	}
//	-----------------------
	protected virtual void ProcessIdle()
	{
		
	}
//	-----------------------	
	protected virtual void ProcessStarted()
	{
		
	}
//	-----------------------
	protected virtual void Start()
	{	
		state = State.Started;
		if(__start != null) __start(this);
	}
//	-----------------------
	protected virtual void Update()
	{	
		if(__update != null) __update(this);
	}

//	-----------------------
	protected virtual void Stop()
	{
		state = State.Idle;
		if(__stop != null) __stop(this);
	}
//	----------------------
	public virtual void Cancel()
	{
		// Unlike Stop, a cancel fires no __stop event.
		state = State.Idle;
	}
//	----------------------
	public virtual void Dispose()
	{
		__start = null;
		__update = null;
		__stop = null;
	}
}

public class InputGuestureDrag : InputGuesture
{	
//  ----------------------	
	private int[]		fingers;
	private Vector3[]	positions;
	private Vector3		positionPrevious;
	private Rect 		area;
	
	public Vector3		position;
	public Vector3		delta;
//	----------------------
	public InputGuestureDrag(int[] pFingers, Rect pArea) : base()
	{
		fingers = pFingers;
		area = pArea;
		positions = new Vector3[fingers.Length];

		// The error is only logged, and construction continues.
		if(pFingers.Length < 1) Debug.LogError(">>> InputGuestureDrag: Not enought finger indexes. Needs 1 or more.");
	}
//	----------------------
	protected override void ProcessIdle ()
	{	
		base.ProcessIdle();
		
		int i;
		bool pressed = true;
		for(i = 0; i < fingers.Length; i++)
		{
			if(InputHelper.Tap_Down(fingers[i]))
			{
				InputHelper.Tap_Position(ref positions[i], fingers[i]);
				ProcessPosition();
				// Each finger overwrites pressed, so only the last finger's test counts, and by
				// then every position has been refreshed.
				pressed = area.Contains(position);
			}
			else
			{
				pressed = false;
				break;
			}
		}
		if(pressed) Start();
	}
//	-----------------------	
	protected override void ProcessStarted()
	{
		base.ProcessStarted();
		int i;
		bool pressed = true;
		for(i = 0; i < fingers.Length; i++)
		{
			if(InputHelper.Tap_Down(fingers[i]))
			{
				InputHelper.Tap_Position(ref positions[i], fingers[i]);
			}
			else
			{
				pressed = false;
				break;
			}
		}
		// Lifting any finger stops the gesture, which restarts only once all fingers are down
		// again while idle.
		if(pressed) Update();
		else Stop();
	}
//	-----------------------
	protected override void Start()
	{
		// __start fires inside base.Start, so handlers see the average left by ProcessIdle before
		// it is recomputed here.
		base.Start();
		ProcessPosition();
		positionPrevious = position;
	}
//	-----------------------
	protected override void Update()
	{
		ProcessPosition();
		base.Update();
	}
//	-----------------------
	protected void ProcessPosition()
	{
		positionPrevious = position;
		position = Vector3.zero;
		for(int i = 0; i < fingers.Length; i++)
		{
			position += positions[i];
		}
		// This is the mean of the finger positions: fingers at (0,0) and (4,2) give (2,1).
		position /= fingers.Length;
		delta = position - positionPrevious;
	}	
}

public class InputGuesturePinch : InputGuesture
{	
//  ----------------------	
	private int[] 		fingers;
	private float		lengthPrevious;
	private Vector3[]	positionsCurrent;

	public Vector3		center;
	public float 		length;
	public float 		delta;
//	----------------------
	public InputGuesturePinch(int[] pFingers) : base()
	{
		fingers = pFingers;
		positionsCurrent = new Vector3[fingers.Length];

		if(pFingers.Length < 2) Debug.LogError(">>> InputGuesturePinch: Not enought finger indexes. Needs 2 or more.");
	}
//	----------------------
	protected override void ProcessIdle ()
	{	
		base.ProcessIdle();

		int i;
		bool pressed = true;
		for(i = 0; i < fingers.Length; i++)
		{
			if(InputHelper.Tap_Down(fingers[i]))
			{
				InputHelper.Tap_Position(ref positionsCurrent[i], fingers[i]);
			}
			else
			{
				pressed = false;
				break;
			}
		}
		if(pressed) Start();
	}
//	-----------------------	
	protected override void ProcessStarted()
	{
		base.ProcessStarted();
		int i;
		bool pressed = true;
		for(i = 0; i < fingers.Length; i++)
		{
			if(InputHelper.Tap_Down(fingers[i]))
			{
				InputHelper.Tap_Position(ref positionsCurrent[i], fingers[i]);
			}
			else
			{
				pressed = false;
				break;
			}
		}
		if(pressed) Update();
		else Stop();
	}
//	-----------------------
	protected override void Start()
	{
		// __start fires here, before length is recomputed for the new press.
		base.Start();
		ProcessLength();
		lengthPrevious = length;
		// Zeroing delta makes the first report after starting show no change.
		delta = 0;
	}
//	-----------------------
	protected override void Update()
	{
		ProcessLength();
		base.Update();
	}
//	-----------------------
	protected void ProcessLength()
	{
		// Accumulate all the finger positions.
		center = Vector3.zero;
		int i = 0;
		for(; i < fingers.Length; i++)
		{
			center += positionsCurrent[i];
		}
		center /= fingers.Length;
		
		lengthPrevious = length;
		length = 0;
		
		// Accumulate all the finger distances from the center.
		for(i = 0; i < fingers.Length; i++)
		{
			length += Vector3.Distance(positionsCurrent[i], center);
		}
		// Fingers at (0,0) and (4,0) give a centre of (2,0) and a length of 2. Moving the second
		// finger to (6,0) gives a length of 3 and a delta of 1.
		length /= fingers.Length;
		
		delta = length - lengthPrevious;
	}	
}
