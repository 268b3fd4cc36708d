// Stand-in for the Unity engine (UnityEngine): Camera with a plain screen/world mapping over the whole screen.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 directionField;
		public Vector3 origin;
		public Ray(Vector3 pOrigin, Vector3 pDirection) { origin = pOrigin; directionField = pDirection.normalized; }
		public Vector3 direction { get { return directionField; } set { directionField = value.normalized; } }
		public Vector3 GetPoint(float pDistance) { return origin + directionField * pDistance; }
	}

	public class Camera : Behaviour
	{
		public float depth;
		public int cullingMask = -1;
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Behaviour b in Engine.behaviours)
				{
					Camera c = b as Camera;
					if (c == null || !c.onState) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				// Falls back to the first enabled camera even when it is untagged, while Unity
				// returns null if no enabled camera has the MainCamera tag.
				return first;
			}
		}
		/// <summary>
		/// Unity gives the camera that is rendering here, not main.
		/// </summary>
		public static Camera current { get { return main; } }

		private float HalfHeight(float pDistance) { return orthographic ? orthographicSize : pDistance * (float)Math.Tan(fieldOfView * Math.PI / 360.0); }

		private Vector3 ViewportToWorldPoint(Vector3 pPoint)
		{
			float h = HalfHeight(pPoint.z);
			Transform t = transform;
			return t.position + t.rotation * new Vector3((pPoint.x * 2f - 1f) * h * aspect, (pPoint.y * 2f - 1f) * h, pPoint.z);
		}
		private Vector3 WorldToViewportPoint(Vector3 pPoint)
		{
			Transform t = transform;
			Vector3 l = Quaternion.Inverse(t.rotation) * (pPoint - t.position);
			float h = HalfHeight(l.z);
			return new Vector3((l.x / (h * aspect) + 1f) * 0.5f, (l.y / h + 1f) * 0.5f, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 pPoint) { return ViewportToWorldPoint(new Vector3(pPoint.x / Screen.width, pPoint.y / Screen.height, pPoint.z)); }
		public Vector3 WorldToScreenPoint(Vector3 pPoint)
		{
			Vector3 v = WorldToViewportPoint(pPoint);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 pPoint)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(pPoint.x, pPoint.y, nearClipPlane));
			return orthographic ? new Ray(near, transform.forward) : new Ray(transform.position, near - transform.position);
		}
	}
}
