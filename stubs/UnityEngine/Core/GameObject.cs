// Stand-in for the Unity engine (UnityEngine): GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly Transform transformField;
		internal bool activeSelfField = true;
		internal bool prefab;
		internal bool keepOnLoad;
		private string tagField = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object", false) { }
		public GameObject(string pName) : this(pName, false) { }
		public GameObject(string pName, params Type[] pComponents) : this(pName, false)
		{
			foreach (Type t in pComponents) AddComponent(t);
		}
		internal GameObject(string pName, bool pPrefab)
		{
			objectName = pName;
			prefab = pPrefab;
			transformField = new Transform();
			transformField.gameObjectField = this;
			components.Add(transformField);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return transformField; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return tagField; } set { tagField = value; } }
		public bool CompareTag(string pTag) { return tagField == pTag; }

		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformField; t != null; t = t.parentField) if (!t.gameObjectField.activeSelfField) return false;
				return true;
			}
		}
		public void SetActive(bool pValue)
		{
			if (activeSelfField == pValue) return;
			bool was = activeInHierarchy;
			activeSelfField = pValue;
			Engine.HierarchyChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type pType) { return Engine.AddComponent(this, pType); }

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}
		public Component GetComponent(Type pType)
		{
			foreach (Component c in components) if (pType.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string pType)
		{
			foreach (Component c in components) if (c.GetType().Name == pType) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(new List<GameObject> { this }); }
		public Component[] GetComponents(Type pType) { return Collect(pType, new List<GameObject> { this }); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool pIncludeInactive)
		{
			T[] found = GetComponentsInChildren<T>(pIncludeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}
		public Component GetComponentInChildren(Type pType) { return GetComponentInChildren(pType, false); }
		public Component GetComponentInChildren(Type pType, bool pIncludeInactive)
		{
			Component[] found = GetComponentsInChildren(pType, pIncludeInactive);
			return found.Length > 0 ? found[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool pIncludeInactive) { return Collect<T>(Engine.Subtree(this, !pIncludeInactive)); }
		public Component[] GetComponentsInChildren(Type pType) { return GetComponentsInChildren(pType, false); }
		public Component[] GetComponentsInChildren(Type pType, bool pIncludeInactive) { return Collect(pType, Engine.Subtree(this, !pIncludeInactive)); }

		public T GetComponentInParent<T>()
		{
			T[] found = Collect<T>(Ancestors());
			return found.Length > 0 ? found[0] : default(T);
		}
		public Component GetComponentInParent(Type pType)
		{
			Component[] found = Collect(pType, Ancestors());
			return found.Length > 0 ? found[0] : null;
		}
		private List<GameObject> Ancestors()
		{
			List<GameObject> list = new List<GameObject>();
			for (Transform t = transformField; t != null; t = t.parentField) if (t.gameObjectField.activeInHierarchy) list.Add(t.gameObjectField);
			return list;
		}
		private static T[] Collect<T>(List<GameObject> pObjects)
		{
			List<T> list = new List<T>();
			foreach (GameObject o in pObjects) foreach (Component c in o.components) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		private static Component[] Collect(Type pType, List<GameObject> pObjects)
		{
			List<Component> list = new List<Component>();
			foreach (GameObject o in pObjects) foreach (Component c in o.components) if (pType.IsInstanceOfType(c)) list.Add(c);
			Component[] result = (Component[])Array.CreateInstance(pType.IsSubclassOf(typeof(Component)) || pType == typeof(Component) ? pType : typeof(Component), list.Count);
			list.CopyTo(result);
			return result;
		}

		public void SendMessage(string pMethod) { Engine.Send(this, pMethod, null, false, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string pMethod, object pValue) { Engine.Send(this, pMethod, pValue, true, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string pMethod, SendMessageOptions pOptions) { Engine.Send(this, pMethod, null, false, pOptions, 0); }
		public void SendMessage(string pMethod, object pValue, SendMessageOptions pOptions) { Engine.Send(this, pMethod, pValue, true, pOptions, 0); }
		public void SendMessageUpwards(string pMethod) { Engine.Send(this, pMethod, null, false, SendMessageOptions.RequireReceiver, 1); }
		public void SendMessageUpwards(string pMethod, object pValue) { Engine.Send(this, pMethod, pValue, true, SendMessageOptions.RequireReceiver, 1); }
		public void SendMessageUpwards(string pMethod, SendMessageOptions pOptions) { Engine.Send(this, pMethod, null, false, pOptions, 1); }
		public void SendMessageUpwards(string pMethod, object pValue, SendMessageOptions pOptions) { Engine.Send(this, pMethod, pValue, true, pOptions, 1); }
		public void BroadcastMessage(string pMethod) { Engine.Send(this, pMethod, null, false, SendMessageOptions.RequireReceiver, 2); }
		public void BroadcastMessage(string pMethod, object pValue) { Engine.Send(this, pMethod, pValue, true, SendMessageOptions.RequireReceiver, 2); }
		public void BroadcastMessage(string pMethod, SendMessageOptions pOptions) { Engine.Send(this, pMethod, null, false, pOptions, 2); }
		public void BroadcastMessage(string pMethod, object pValue, SendMessageOptions pOptions) { Engine.Send(this, pMethod, pValue, true, pOptions, 2); }

		public static GameObject Find(string pName)
		{
			string path = pName.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject o in Engine.SceneObjects())
			{
				if (!o.activeInHierarchy) continue;
				if (slash < 0 && o.objectName == first) return o;
				if (slash >= 0 && o.transformField.parentField == null && o.objectName == first)
				{
					Transform t = o.transformField.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}
	}
}
