/*
 * Decides whether a touch of two or more fingers is a rotation or a pinch before starting it.
 * While idle with every finger down, it records the starting angle and spread, then compares each
 * later step against them. An angle change of at least parseAngle picks Rotating. Otherwise a
 * spread change of at least parseDistance inches picks Pinching. After parseTimeTotal seconds
 * without either, the fallback mode is used. Once started, each step rereads the positions,
 * recomputes the centroid and only the chosen mode's value, and stops when any finger lifts.
 */
using UnityEngine;

public class InputGuestureRotatePinch : InputGuesture
{
	public enum Mode
	{
		Rotating,
		Pinching
	}

	private const float DPI_DEFAULT = 160f;

	private float unitConversion = 1f;
	private float dpi = DPI_DEFAULT;

	private int[] fingers;
	public Mode mode;

	private Vector3[] positionsPrevious;
	private Vector3[] positionsCurrent;

	public float angleCurrent;
	public float anglePrevious;
	public float angleDelta;

	public float distanceCurrent;
	public float distancePrevious;
	public float distanceDelta;

	private bool parsing;
	private float parseTime;
	private float parseTimeTotal;
	private float parseAngle;
	private float parseDistance;
	private Mode parseMode;
	private float parseStartAngle;
	private float parseStartDistance;

	public Vector3 center = new Vector3();

	public InputGuestureRotatePinch(int[] pFingers, Mode pParseModeFallback,
		float pParseTime = 1.5f, float pParseAngle = 8f, float pParseDistance = 1f)
	{
		fingers = pFingers;
		parseTime = 0f;
		parseTimeTotal = pParseTime;
		parseAngle = pParseAngle;
		parseDistance = pParseDistance;
		parseMode = pParseModeFallback;

		positionsPrevious = new Vector3[fingers.Length];
		positionsCurrent = new Vector3[fingers.Length];

		unitConversion = 1f / Screen.height;
		// Screen.dpi is 0 when the density is unknown, so DPI_DEFAULT keeps the inch conversion
		// finite.
		dpi = (Screen.dpi == 0)
			? DPI_DEFAULT
			: Screen.dpi;

		if (pFingers.Length < 2)
		{
			Debug.LogError(">>> InputGuestureRotate: Not enought finger indexes. Needs 2 or more.");
		}
	}

	protected override void ProcessIdle()
	{
		base.ProcessIdle();

		int i;
		bool _isActive = true;

		for (i = 0; i < fingers.Length; i++)
		{
			if (InputHelper.Tap_Down(fingers[i]))
			{
				InputHelper.Tap_Position(ref positionsCurrent[i], fingers[i]);
			}
			else
			{
				_isActive = false;
				break;
			}
		}

		if (_isActive)
		{
			ProcessCenter();

			ProcessAngle();
			ProcessDistance();

			// The first step with all fingers down only records the starting angle and spread;
			// later steps measure against them while parseTime accumulates frame time.
			if (!parsing)
			{
				parseTime = 0f;
				parsing = true;

				parseStartAngle = angleCurrent;
				parseStartDistance = distanceCurrent;
			}
			else
			{
				parseTime += Time.deltaTime;

				angleDelta = Mathf.DeltaAngle(parseStartAngle, angleCurrent);
				distanceDelta = distanceCurrent - parseStartDistance;

				// Angle is tested before distance, so it wins when both pass in the same step; for
				// example, a start of 10 and a current of 19 degrees give 9, which meets the
				// default of 8.
				if (Mathf.Abs(angleDelta) >= parseAngle)
				{
					mode = Mode.Rotating;
					parsing = false;
				}
				else if (Mathf.Abs(distanceDelta) >= parseDistance)
				{
					mode = Mode.Pinching;
					parsing = false;
				}
				else if (parseTime >= parseTimeTotal)
				{
					mode = parseMode;
					parsing = false;
				}
			}
		}
		else if (parsing)
		{
			// Lifting any finger discards the classification, so the next touch records new
			// starting values and restarts the timer.
			parsing = false;
		}

		// Start runs on the same step that settles the mode, using positions already read in this
		// step.
		if (_isActive && !parsing)
		{
			Start();
		}
	}

	protected override void ProcessStarted()
	{
		base.ProcessStarted();

		int i;
		bool _allFingersDown = true;

		for (i = 0; i < fingers.Length; i++)
		{
			positionsPrevious[i] = positionsCurrent[i];
		}

		for (i = 0; i < fingers.Length; i++)
		{
			if (InputHelper.Tap_Down(fingers[i]))
			{
				InputHelper.Tap_Position(ref positionsCurrent[i], fingers[i]);
			}
			else
			{
				_allFingersDown = false;
				break;
			}
		}

		if (_allFingersDown)
		{
			Update();
		}
		else
		{
			Stop();
		}
	}

	protected override void Start()
	{
		base.Start();

		ProcessCenter();

		switch (mode)
		{
			case Mode.Rotating:
				ProcessAngle();
				break;

			case Mode.Pinching:
				ProcessDistance();
				// Setting the previous spread to the current one makes the pinch begin with a
				// delta of 0 rather than the change since the last computed spread.
				distancePrevious = distanceCurrent;
				distanceDelta = 0f;
				break;
		}
	}

	protected override void Update()
	{
		ProcessCenter();

		switch (mode)
		{
			case Mode.Rotating:
				ProcessAngle();
				break;

			case Mode.Pinching:
				ProcessDistance();
				break;
		}

		base.Update();
	}

	protected void ProcessCenter()
	{
		center = Vector3.zero;
		for (int i = 0; i < fingers.Length; i++)
		{
			center += positionsCurrent[i];
		}
		center /= fingers.Length;
	}

	protected void ProcessAngle()
	{
		anglePrevious = angleCurrent;
		angleCurrent = Mathf.Atan2
			(
				positionsCurrent[0].y - center.y,
				positionsCurrent[0].x - center.x
			) / Mathf.PI * 180f;

		angleDelta = Mathf.DeltaAngle(anglePrevious, angleCurrent);
	}

	/// <summary>
	/// Spread is the mean finger distance from the centroid in inches; for example, fingers at
	/// (0,0) and (320,0) around (160,0) average 160 px, which is 1 at 160 dpi.
	/// </summary>
	protected void ProcessDistance()
	{
		distancePrevious = distanceCurrent;
		distanceCurrent = 0f;

		for (int i = 0; i < fingers.Length; i++)
		{
			distanceCurrent += Vector3.Distance(positionsCurrent[i], center);
		}

		distanceCurrent /= fingers.Length;
		distanceCurrent /= dpi;
		distanceDelta =  distanceCurrent - distancePrevious;
	}
}
