/*
 * Serializable float interval whose ends may be in either order. min, max and Clamp sort the ends,
 * while distance, Lerp, Random and Ratio keep the from-to direction.
 */
using UnityEngine;

[System.Serializable]
public class Range
{
	public float from;
	public float to;

	public float min { get { return Mathf.Min(from, to); } }
	public float max { get { return Mathf.Max(from, to); } }
	public float distance { get { return to - from; } }

	public Range()
	{
	}

	public Range(float pFrom, float pTo)
	{
		from = pFrom;
		to = pTo;
	}

	public float Random()
	{
		return UnityEngine.Random.Range(from, to);
	}

	public float Lerp(float pRatio)
	{
		return from + (to - from) * pRatio;
	}

	public float Clamp(float pValue)
	{
		return Mathf.Clamp(pValue, min, max);
	}

	public float Ratio(float pValue)
	{
		// For example, from 10 to 20 with value 15 gives 0.5. The result is clamped, so 25 gives 1
		// and 5 gives 0.
		return Mathf.Clamp01((pValue - from) / (to - from));
	}
}
