// Stand-in for the Unity engine (UnityEngine): Transform hierarchy with real TRS math.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionField;
		internal Quaternion localRotationField = Quaternion.identity;
		internal Vector3 localScaleField = Vector3.one;

		internal Transform() { }

		public Transform parent { get { return parentField; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int pIndex) { return children[pIndex]; }

		public void SetParent(Transform pParent, bool pWorldPositionStays)
		{
			if (pParent == parentField) return;
			for (Transform t = pParent; t != null; t = t.parentField) if (t == this) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			if (parentField != null) parentField.children.Remove(this);
			parentField = pParent;
			if (pParent != null) pParent.children.Add(this);
			if (pWorldPositionStays)
			{
				position = p;
				rotation = r;
				Vector3 ps = pParent == null ? Vector3.one : pParent.lossyScale;
				localScaleField = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
			Engine.HierarchyChanged(gameObject, was);
		}

		public Transform Find(string pPath)
		{
			Transform t = this;
			foreach (string part in pPath.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children) if (c.gameObjectField.objectName == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
		public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }
		public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }
		public Vector3 localEulerAngles { get { return localRotationField.eulerAngles; } set { localRotationField = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
			set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
			set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 pPoint)
		{
			Vector3 p = localPositionField + localRotationField * Vector3.Scale(localScaleField, pPoint);
			return parentField == null ? p : parentField.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 pPoint)
		{
			Vector3 p = parentField == null ? pPoint : parentField.InverseTransformPoint(pPoint);
			p = Quaternion.Inverse(localRotationField) * (p - localPositionField);
			return new Vector3(Div(p.x, localScaleField.x), Div(p.y, localScaleField.y), Div(p.z, localScaleField.z));
		}
		public Vector3 TransformDirection(Vector3 pDirection) { return rotation * pDirection; }

		public void LookAt(Vector3 pWorldPosition, Vector3 pWorldUp)
		{
			Vector3 d = pWorldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, pWorldUp);
		}

		public void Translate(float pX, float pY, float pZ) { position = position + TransformDirection(new Vector3(pX, pY, pZ)); }

		private static float Div(float pA, float pB) { return pB == 0f ? 0f : pA / pB; }
	}
}
