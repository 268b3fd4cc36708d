// Stand-in for Unity's Mathf and Random: float math with Unity's semantics; Random draws from a System.Random.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float pF) { return (float)Math.Sin(pF); }
		public static float Cos(float pF) { return (float)Math.Cos(pF); }
		public static float Atan2(float pY, float pX) { return (float)Math.Atan2(pY, pX); }
		public static float Sqrt(float pF) { return (float)Math.Sqrt(pF); }
		public static float Pow(float pF, float pP) { return (float)Math.Pow(pF, pP); }

		public static float Abs(float pF) { return Math.Abs(pF); }
		public static float Min(float pA, float pB) { return pA < pB ? pA : pB; }
		public static int Min(int pA, int pB) { return pA < pB ? pA : pB; }
		public static float Max(float pA, float pB) { return pA > pB ? pA : pB; }
		public static int Max(int pA, int pB) { return pA > pB ? pA : pB; }

		public static float Sign(float pF) { return pF >= 0f ? 1f : -1f; }
		public static float Floor(float pF) { return (float)Math.Floor(pF); }
		public static float Round(float pF) { return (float)Math.Round(pF); }
		public static int FloorToInt(float pF) { return (int)Math.Floor(pF); }
		public static int CeilToInt(float pF) { return (int)Math.Ceiling(pF); }
		public static int RoundToInt(float pF) { return (int)Math.Round(pF); }

		public static float Clamp(float pValue, float pMin, float pMax) { return pValue < pMin ? pMin : pValue > pMax ? pMax : pValue; }
		public static int Clamp(int pValue, int pMin, int pMax) { return pValue < pMin ? pMin : pValue > pMax ? pMax : pValue; }
		public static float Clamp01(float pValue) { return pValue < 0f ? 0f : pValue > 1f ? 1f : pValue; }

		public static float Lerp(float pA, float pB, float pT) { return pA + (pB - pA) * Clamp01(pT); }

		public static float Repeat(float pT, float pLength) { return Clamp(pT - Floor(pT / pLength) * pLength, 0f, pLength); }
		public static float DeltaAngle(float pCurrent, float pTarget)
		{
			float d = Repeat(pTarget - pCurrent, 360f);
			return d > 180f ? d - 360f : d;
		}
	}

	public static class Random
	{
		/// <summary>
		/// One unseeded System.Random per run; unlike Unity's Random.InitState, there is no way to
		/// seed it, so draws cannot be repeated.
		/// </summary>
		private static System.Random _random = new System.Random();

		public static float value { get { return (float)(_random.Next(0, 0x800001) / (double)0x800000); } }

		public static float Range(float pMin, float pMax) { return pMin + (pMax - pMin) * value; }

		public static int Range(int pMin, int pMax)
		{
			if (pMin < pMax) return pMin + (int)(_random.NextInt64((long)pMax - pMin));
			if (pMin > pMax) return pMin - (int)(_random.NextInt64((long)pMin - pMax));
			return pMin;
		}
	}
}
