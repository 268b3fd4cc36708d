/*
 * The integer part of the position picks a segment and the fraction sets progress along it, so
 * 1.25 is a quarter of the way from point 1 to point 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class BezierPath : MonoBehaviour
{
	public List<Vector3> PathPoints = new List<Vector3>();

	public Vector3 GetPositionOnPath(float pPosition)
	{
		int i = Mathf.Clamp(Mathf.FloorToInt(pPosition), 0, PathPoints.Count - 1);
		int next = Mathf.Min(i + 1, PathPoints.Count - 1);

		return Vector3.Lerp(PathPoints[i], PathPoints[next], pPosition - i);
	}
}
