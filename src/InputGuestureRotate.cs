/*
 * Recognises a rotation made with a fixed set of finger indexes. While idle, it starts only when
 * every finger is down and neighbouring fingers are, on average, at least minPhysicalDistance
 * apart in inches. Once started, each step copies the current positions into the previous ones and
 * rereads them. It then updates, or stops when any finger lifts. The angle is the direction from
 * the fingers' centroid to the first finger, and angleDelta is the shortest signed change since
 * the last angle.
 */
using UnityEngine;

public class InputGuestureRotate : InputGuesture
{
	private float minPhysicalDistance;
	private int[] fingers;
	private Vector3[] positionsPrevious;
	private Vector3[] positionsCurrent;

	public float angleCurrent;
	public float anglePrevious;
	public float angleDelta;
	public Vector3 center = new Vector3();

	public InputGuestureRotate(int[] pFingers, float pMinPhysicalDistance)
	{
		fingers = pFingers;
		minPhysicalDistance = pMinPhysicalDistance;

		positionsPrevious = new Vector3[fingers.Length];
		positionsCurrent = new Vector3[fingers.Length];

		if (pFingers.Length < 2)
		{
			Debug.LogError(">>> InputGuestureRotate: Not enought finger indexes. Needs 2 or more.");
		}
	}

	protected override void ProcessIdle()
	{
		base.ProcessIdle();

		int i;

		bool _allFingersDown = true;
		float _avgDistance = 0f;
		// Screen.dpi reports 0 when the density is unknown, so 100 is used instead to keep the
		// divisions below finite.
		float _dpi = Screen.dpi == 0 ? 100f : Screen.dpi;
		Vector3 _delta = new Vector3();

		// The first finger that is not down ends the check, and positions read before it stay in
		// positionsCurrent.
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
			// Consecutive fingers are paired, and pixel offsets become inches; for example, two
			// fingers 200 px apart at dpi 100 give 2.
			for (i = 1; i < fingers.Length; i++)
			{
				_delta.x = (positionsCurrent[i].x - positionsCurrent[i - 1].x) / _dpi;
				_delta.y = (positionsCurrent[i].y - positionsCurrent[i - 1].y) / _dpi;

				_avgDistance += _delta.magnitude;
			}

			_avgDistance /= fingers.Length - 1;

			if (_avgDistance < minPhysicalDistance)
			{
				_allFingersDown = false;
			}
		}

		if (_allFingersDown)
		{
			Start();
		}
	}

	protected override void ProcessStarted()
	{
		base.ProcessStarted();

		int i;
		bool _allFingersDown = true;

		// Positions are saved before rereading, so the two arrays differ by one step.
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

		ProcessAngle();
	}

	protected override void Update()
	{
		ProcessAngle();

		base.Update();
	}

	protected void ProcessAngle()
	{
		center = Vector3.zero;
		for (int i = 0; i < fingers.Length; i++)
		{
			center += positionsCurrent[i];
		}
		center /= fingers.Length;

		anglePrevious = angleCurrent;
		// In degrees, a centroid of (100,0) and a first finger at (0,0) give 180; DeltaAngle
		// wraps, so going from 170 to -170 counts as +20.
		angleCurrent = Mathf.Atan2
			(
				positionsCurrent[0].y - center.y,
				positionsCurrent[0].x - center.x
			) / Mathf.PI * 180f;

		angleDelta = Mathf.DeltaAngle(anglePrevious, angleCurrent);
	}
}
