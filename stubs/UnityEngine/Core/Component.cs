// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transformField; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }
		internal override string GetName() { return gameObjectField.objectName; }
		internal override void SetName(string pName) { gameObjectField.objectName = pName; }
		public bool CompareTag(string pTag) { return gameObjectField.CompareTag(pTag); }

		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool pIncludeInactive) { return gameObjectField.GetComponentsInChildren<T>(pIncludeInactive); }
		public T GetComponentInParent<T>() { return gameObjectField.GetComponentInParent<T>(); }

		public void SendMessage(string pMethod) { gameObjectField.SendMessage(pMethod); }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		internal bool awoken;
		internal bool started;
		internal bool onState;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator pRoutine) { return Engine.StartCoroutine(this, pRoutine); }
		public Coroutine StartCoroutine(string pMethod) { return Engine.StartCoroutine(this, pMethod); }

		public void Invoke(string pMethod, float pTime) { Engine.AddInvoke(this, pMethod, pTime); }
	}
}
