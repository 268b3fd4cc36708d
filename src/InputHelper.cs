/*
 * Reads pointer state the same way for touch and mouse. It uses the touch at the given index if
 * one exists, otherwise the mouse.
 */
using UnityEngine;

public static class InputHelper
{
	public static Vector3 Tap_Position()
	{
		return Tap_Position(0);
	}

	public static Vector3 Tap_Position(int pIndex)
	{
		// Falls back to the mouse position whenever fewer than pIndex+1 touches exist.
		if (Input.touchCount > pIndex) return Input.GetTouch(pIndex).position;
		return Input.mousePosition;
	}

	public static void Tap_Position(ref Vector3 pPosition, int pIndex = 0)
	{
		pPosition = Tap_Position(pIndex);
	}

	public static bool Tap_Down(int pIndex)
	{
		if (Input.touchCount > pIndex)
		{
			TouchPhase phase = Input.GetTouch(pIndex).phase;
			return phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
		}
		// The mouse counts only as pointer 0 and only when there are no touches. For example,
		// index 1 with no touches returns false even while the button is held.
		return pIndex == 0 && Input.touchCount == 0 && Input.GetMouseButton(0);
	}
}
