// Stand-in for Unity's AnimationCurve and Keyframe: Hermite evaluation between keys, clamped outside them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float pTime, float pValue, float pInTangent, float pOutTangent) { time = pTime; value = pValue; inTangent = pInTangent; outTangent = pOutTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		[SerializeField]
		private List<Keyframe> _keys = new List<Keyframe>();

		public Keyframe[] keys
		{
			get { return _keys.ToArray(); }
			set { _keys = new List<Keyframe>(value ?? new Keyframe[0]); _keys.Sort((pA, pB) => pA.time.CompareTo(pB.time)); }
		}

		public float Evaluate(float pTime)
		{
			if (_keys.Count == 0) return 0f;
			// Always clamps outside the keys; Unity's curve also has preWrapMode and postWrapMode,
			// which can loop or ping-pong instead.
			if (pTime <= _keys[0].time) return _keys[0].value;
			Keyframe last = _keys[_keys.Count - 1];
			if (pTime >= last.time) return last.value;
			int i = 1;
			while (_keys[i].time < pTime) i++;
			Keyframe a = _keys[i - 1];
			Keyframe b = _keys[i];
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float dt = b.time - a.time;
			float t = (pTime - a.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
	}
}
