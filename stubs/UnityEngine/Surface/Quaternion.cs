// Stand-in for Unity's Quaternion: real rotation math (Euler order Z, X, Y as in Unity).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2f * (y * z - w * x);
				float ex, ey, ez;
				if (Math.Abs(m12) < 0.9999f)
				{
					ex = (float)Math.Asin(-m12);
					ey = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					ez = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				}
				else
				{
					ex = (float)(m12 < 0 ? Math.PI / 2 : -Math.PI / 2);
					ey = (float)Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					ez = 0f;
				}
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}

		private static float Wrap(float pAngle)
		{
			pAngle %= 360f;
			if (pAngle < 0f) pAngle += 360f;
			return pAngle >= 360f ? 0f : pAngle + 0f;
		}

		public static Quaternion Euler(float pX, float pY, float pZ)
		{
			return AngleAxis(pY, Vector3.up) * AngleAxis(pX, Vector3.right) * AngleAxis(pZ, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 pEuler) { return Euler(pEuler.x, pEuler.y, pEuler.z); }

		public static Quaternion AngleAxis(float pAngle, Vector3 pAxis)
		{
			Vector3 a = pAxis.normalized;
			double h = pAngle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(h);
			return new Quaternion(a.x * s, a.y * s, a.z * s, (float)Math.Cos(h));
		}

		public static Quaternion LookRotation(Vector3 pForward, Vector3 pUp)
		{
			Vector3 f = pForward.normalized;
			// A zero forward vector gives identity silently here, whereas Unity also logs that the
			// viewing vector is zero.
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(pUp, f).normalized;
			if (r == Vector3.zero) r = Vector3.Cross(Math.Abs(f.y) < 0.9f ? Vector3.up : Vector3.right, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float t = m00 + m11 + m22;
			Quaternion q;
			if (t > 0f)
			{
				float s = (float)Math.Sqrt(t + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		public static float Dot(Quaternion pA, Quaternion pB) { return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w; }

		public static Quaternion Inverse(Quaternion pQ)
		{
			float n = Dot(pQ, pQ);
			return n > 0f ? new Quaternion(-pQ.x / n, -pQ.y / n, -pQ.z / n, pQ.w / n) : pQ;
		}

		public static Quaternion Normalize(Quaternion pQ)
		{
			float m = (float)Math.Sqrt(Dot(pQ, pQ));
			return m < 1E-15f ? identity : new Quaternion(pQ.x / m, pQ.y / m, pQ.z / m, pQ.w / m);
		}

		public static Quaternion Lerp(Quaternion pA, Quaternion pB, float pT) { return LerpUnclamped(pA, pB, Mathf.Clamp01(pT)); }
		public static Quaternion LerpUnclamped(Quaternion pA, Quaternion pB, float pT)
		{
			float s = Dot(pA, pB) < 0f ? -1f : 1f;
			return Normalize(new Quaternion(pA.x + (s * pB.x - pA.x) * pT, pA.y + (s * pB.y - pA.y) * pT, pA.z + (s * pB.z - pA.z) * pT, pA.w + (s * pB.w - pA.w) * pT));
		}

		public static Quaternion Slerp(Quaternion pA, Quaternion pB, float pT) { return SlerpUnclamped(pA, pB, Mathf.Clamp01(pT)); }
		public static Quaternion SlerpUnclamped(Quaternion pA, Quaternion pB, float pT)
		{
			float d = Dot(pA, pB);
			if (d < 0f) { pB = new Quaternion(-pB.x, -pB.y, -pB.z, -pB.w); d = -d; }
			if (d > 0.9995f) return LerpUnclamped(pA, pB, pT);
			double th = Math.Acos(d);
			float sa = (float)(Math.Sin((1 - pT) * th) / Math.Sin(th));
			float sb = (float)(Math.Sin(pT * th) / Math.Sin(th));
			return new Quaternion(pA.x * sa + pB.x * sb, pA.y * sa + pB.y * sb, pA.z * sa + pB.z * sb, pA.w * sa + pB.w * sb);
		}

		public static Quaternion operator *(Quaternion pA, Quaternion pB)
		{
			return new Quaternion(
				pA.w * pB.x + pA.x * pB.w + pA.y * pB.z - pA.z * pB.y,
				pA.w * pB.y + pA.y * pB.w + pA.z * pB.x - pA.x * pB.z,
				pA.w * pB.z + pA.z * pB.w + pA.x * pB.y - pA.y * pB.x,
				pA.w * pB.w - pA.x * pB.x - pA.y * pB.y - pA.z * pB.z);
		}

		public static Vector3 operator *(Quaternion pQ, Vector3 pV)
		{
			Vector3 u = new Vector3(pQ.x, pQ.y, pQ.z);
			Vector3 t = 2f * Vector3.Cross(u, pV);
			return pV + pQ.w * t + Vector3.Cross(u, t);
		}

		public bool Equals(Quaternion pOther) { return x.Equals(pOther.x) && y.Equals(pOther.y) && z.Equals(pOther.z) && w.Equals(pOther.w); }
		public override bool Equals(object pOther) { return pOther is Quaternion && Equals((Quaternion)pOther); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
