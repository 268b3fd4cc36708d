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

		public int GetInstanceID() { return id; }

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

		public static Object Instantiate(Object pOriginal) { return Engine.Clone(pOriginal, null, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object pOriginal, Transform pParent) { return Engine.Clone(pOriginal, pParent, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object pOriginal, Transform pParent, bool pWorldSpace) { return Engine.Clone(pOriginal, pParent, pWorldSpace, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object pOriginal, Vector3 pPosition, Quaternion pRotation) { return Engine.Clone(pOriginal, null, false, true, pPosition, pRotation); }
		public static Object Instantiate(Object pOriginal, Vector3 pPosition, Quaternion pRotation, Transform pParent) { return Engine.Clone(pOriginal, pParent, false, true, pPosition, pRotation); }
		public static T Instantiate<T>(T pOriginal) where T : Object { return (T)Instantiate((Object)pOriginal); }
		public static T Instantiate<T>(T pOriginal, Transform pParent) where T : Object { return (T)Instantiate((Object)pOriginal, pParent); }
		public static T Instantiate<T>(T pOriginal, Transform pParent, bool pWorldSpace) where T : Object { return (T)Instantiate((Object)pOriginal, pParent, pWorldSpace); }
		public static T Instantiate<T>(T pOriginal, Vector3 pPosition, Quaternion pRotation) where T : Object { return (T)Instantiate((Object)pOriginal, pPosition, pRotation); }
		public static T Instantiate<T>(T pOriginal, Vector3 pPosition, Quaternion pRotation, Transform pParent) where T : Object { return (T)Instantiate((Object)pOriginal, pPosition, pRotation, pParent); }

		public static void Destroy(Object pObject) { Destroy(pObject, 0f); }
		public static void Destroy(Object pObject, float pDelay) { Engine.QueueDestroy(pObject, pDelay); }
		public static void DestroyObject(Object pObject) { Destroy(pObject, 0f); }
		public static void DestroyObject(Object pObject, float pDelay) { Destroy(pObject, pDelay); }
		public static void DestroyImmediate(Object pObject) { Engine.DestroyNow(pObject); }

		public static void DontDestroyOnLoad(Object pObject)
		{
			GameObject go = pObject as GameObject ?? (pObject is Component ? ((Component)pObject).gameObject : null);
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type pType) { return Engine.FindObjects(pType, false); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])Engine.FindObjects(typeof(T), false); }
		public static Object FindObjectOfType(Type pType)
		{
			Object[] found = Engine.FindObjects(pType, true);
			return found.Length > 0 ? found[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type pType)
		{
			ScriptableObject o = (ScriptableObject)Engine.NewInstance(pType);
			o.objectName = "";
			Engine.ApplyDefaults(o);
			Engine.Call(o, "Awake", null, false);
			Engine.Call(o, "OnEnable", null, false);
			return o;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
