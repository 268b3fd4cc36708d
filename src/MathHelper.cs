/*
 * Small helpers: GUID strings, and angle helpers that interpolate along the shortest arc or wrap
 * an angle into 0 to 360.
 */
using System;
using UnityEngine;

public static class MathHelper
{
	public static string UniqueID()
	{
		return Guid.NewGuid().ToString();
	}

	public static string ShortUniqueID()
	{
		// Keeps the first 8 hex characters of a GUID without dashes, so this ID is much less
		// unique than the full GUID.
		return Guid.NewGuid().ToString("N").Substring(0, 8);
	}

	public static float EulerWrap(float pFrom, float pTo, float pRatio)
	{
		// Goes the short way round; for example, from 350 to 10 at ratio 0.5 gives 360, passing
		// through 0 instead of 180.
		return pFrom + Mathf.DeltaAngle(pFrom, pTo) * pRatio;
	}

	public static float EulerWrap360(float pAngle)
	{
		// C# % keeps the sign, so -30 stays -30 here and the next line lifts it to 330.
		pAngle %= 360f;
		return pAngle < 0f ? pAngle + 360f : pAngle;
	}
}
