// Stand-in for the Unity engine (UnityEngine): base object with Unity's destroyed-is-null semantics.
using System;

namespace UnityEngine
{
	public class Object
	{
		private static int nextID;
		private readonly int id = ++nextID;
		internal string objectName = "";
		internal bool destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string pName) { objectName = pName; }

		private static bool IsNull(Object pObject) { return (object)pObject == null || pObject.destroyed; }
		public static bool operator ==(Object pA, Object pB)
		{
			bool a = IsNull(pA), b = IsNull(pB);
			return a || b ? a && b : ReferenceEquals(pA, pB);
		}
		public static bool operator !=(Object pA, Object pB) { return !(pA == pB); }
		public static implicit operator bool(Object pObject) { return !IsNull(pObject); }
		public override bool Equals(object pOther) { return (pOther == null || pOther is Object) && this == (Object)pOther; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return GetName() + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object pOriginal) { return Engine.Clone(pOriginal, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object pOriginal, Vector3 pPosition, Quaternion pRotation) { return Engine.Clone(pOriginal, true, pPosition, pRotation); }
		public static T Instantiate<T>(T pOriginal) where T : Object { return (T)Instantiate((Object)pOriginal); }
		public static T Instantiate<T>(T pOriginal, Vector3 pPosition, Quaternion pRotation) where T : Object { return (T)Instantiate((Object)pOriginal, pPosition, pRotation); }

		public static void Destroy(Object pObject) { Destroy(pObject, 0f); }
		public static void Destroy(Object pObject, float pDelay) { Engine.QueueDestroy(pObject, pDelay); }
		public static void DestroyObject(Object pObject) { Destroy(pObject, 0f); }
		public static void DestroyImmediate(Object pObject) { Engine.DestroyNow(pObject); }

		public static void DontDestroyOnLoad(Object pObject)
		{
			GameObject go = pObject as GameObject ?? (pObject is Component ? ((Component)pObject).gameObject : null);
			// The root of the hierarchy is marked even when a child is passed, whereas Unity
			// applies DontDestroyOnLoad only to root objects and warns for others.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type pType) { return Engine.FindObjects(pType); }
	}

	public class ScriptableObject : Object { }
}
