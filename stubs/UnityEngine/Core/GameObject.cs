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

		/// <summary>
		/// Any int is kept, while Unity only allows layers 0 to 31.
		/// </summary>
		public int layer;

		public GameObject(string pName) : this(pName, false) { }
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
		/// <summary>
		/// Any string is accepted as a tag here, while Unity rejects tags that are not defined in
		/// the project.
		/// </summary>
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
		public T[] GetComponents<T>() { return Collect<T>(new List<GameObject> { this }); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool pIncludeInactive)
		{
			T[] found = GetComponentsInChildren<T>(pIncludeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool pIncludeInactive) { return Collect<T>(Engine.Subtree(this, !pIncludeInactive)); }

		public T GetComponentInParent<T>()
		{
			T[] found = Collect<T>(Ancestors());
			return found.Length > 0 ? found[0] : default(T);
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

		public void SendMessage(string pMethod) { Engine.Send(this, pMethod, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string pMethod, object pValue) { Engine.Send(this, pMethod, pValue, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string pMethod, SendMessageOptions pOptions) { Engine.Send(this, pMethod, null, false, pOptions); }
		public void SendMessage(string pMethod, object pValue, SendMessageOptions pOptions) { Engine.Send(this, pMethod, pValue, true, pOptions); }
	}
}
