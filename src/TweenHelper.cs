/*
 * Easing functions that map a 0 to 1 ratio onto a from-to value, picked through EaseType. Also
 * includes a lookup of a Tweener by uid among an object's children.
 */
using UnityEngine;

public static class TweenHelper
{
	public delegate float EaseMethod(float from, float to, float ratio);

	public enum EaseType
	{
		Linear,
		QuadraticIn,
		QuadraticOut,
		CubicOut,
		ExponentialIn,
		SqrtIn,
		ElasticOut
	}

	/// <summary>
	/// The order must match EaseType, because Ease indexes this array by the enum's integer value.
	/// </summary>
	public static EaseMethod[] EaseMethods = new EaseMethod[]
	{
		Ease_Linear,
		Ease_Quadratic_In,
		Ease_Quadratic_Out,
		Ease_Cubic_Out,
		Ease_Exponential_In,
		Ease_Sqrt_In,
		Ease_Elastic_Out
	};

	public static float Ease(float pFrom, float pTo, float pRatio, EaseType pType)
	{
		return EaseMethods[(int)pType](pFrom, pTo, pRatio);
	}

	public static float Ease_Linear(float pFrom, float pTo, float pRatio)
	{
		return pFrom + (pTo - pFrom) * pRatio;
	}

	public static float Ease_Quadratic_In(float pFrom, float pTo, float pRatio)
	{
		return pFrom + (pTo - pFrom) * pRatio * pRatio;
	}

	public static float Ease_Quadratic_Out(float pFrom, float pTo, float pRatio)
	{
		// For example, ratio 0.5 gives 0.5 × 1.5 = 0.75 of the way, slowing toward the end.
		return pFrom + (pTo - pFrom) * pRatio * (2f - pRatio);
	}

	public static float Ease_Cubic_Out(float pFrom, float pTo, float pRatio)
	{
		// Shifted cube: ratio 0.5 gives r = -0.5, so -0.125 + 1 = 0.875 of the way.
		float r = pRatio - 1f;
		return pFrom + (pTo - pFrom) * (r * r * r + 1f);
	}

	public static float Ease_Exponential_In(float pFrom, float pTo, float pRatio)
	{
		// The power is about 0.001 at ratio 0, so ratios at or below 0 are forced to exactly 0; at
		// ratio 1 it gives 1.
		return pFrom + (pTo - pFrom) * (pRatio <= 0f ? 0f : Mathf.Pow(2f, 10f * (pRatio - 1f)));
	}

	public static float Ease_Sqrt_In(float pFrom, float pTo, float pRatio)
	{
		// Negative ratios are clamped to 0 before the square root; ratios above 1 are left as they
		// are.
		return pFrom + (pTo - pFrom) * Mathf.Sqrt(Mathf.Max(0f, pRatio));
	}

	public static float Ease_Elastic_Out(float pFrom, float pTo, float pRatio)
	{
		// Ratios at or beyond the ends snap to exactly from or to, because the formula is not
		// exact at the bounds.
		if (pRatio <= 0f || pRatio >= 1f) return Ease_Linear(pFrom, pTo, Mathf.Clamp01(pRatio));
		return pFrom + (pTo - pFrom) * (Mathf.Pow(2f, -10f * pRatio) * Mathf.Sin((pRatio - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f);
	}

	public static Tweener FindFromName(GameObject pObject, string pName)
	{
		// Searches the object and its active children, and returns the first Tweener whose uid
		// matches.
		Tweener[] tweeners = pObject.GetComponentsInChildren<Tweener>();
		for (int i = 0; i < tweeners.Length; i++)
		{
			if (tweeners[i].uid == pName) return tweeners[i];
		}
		return null;
	}
}
