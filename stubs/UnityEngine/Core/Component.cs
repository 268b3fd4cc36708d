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
		public Component GetComponent(Type pType) { return gameObjectField.GetComponent(pType); }
		public Component GetComponent(string pType) { return gameObjectField.GetComponent(pType); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public Component[] GetComponents(Type pType) { return gameObjectField.GetComponents(pType); }
		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool pIncludeInactive) { return gameObjectField.GetComponentInChildren<T>(pIncludeInactive); }
		public Component GetComponentInChildren(Type pType) { return gameObjectField.GetComponentInChildren(pType, false); }
		public Component GetComponentInChildren(Type pType, bool pIncludeInactive) { return gameObjectField.GetComponentInChildren(pType, pIncludeInactive); }
		public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool pIncludeInactive) { return gameObjectField.GetComponentsInChildren<T>(pIncludeInactive); }
		public Component[] GetComponentsInChildren(Type pType) { return gameObjectField.GetComponentsInChildren(pType, false); }
		public Component[] GetComponentsInChildren(Type pType, bool pIncludeInactive) { return gameObjectField.GetComponentsInChildren(pType, pIncludeInactive); }
		public T GetComponentInParent<T>() { return gameObjectField.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type pType) { return gameObjectField.GetComponentInParent(pType); }

		public void SendMessage(string pMethod) { gameObjectField.SendMessage(pMethod); }
		public void SendMessage(string pMethod, object pValue) { gameObjectField.SendMessage(pMethod, pValue); }
		public void SendMessage(string pMethod, SendMessageOptions pOptions) { gameObjectField.SendMessage(pMethod, pOptions); }
		public void SendMessage(string pMethod, object pValue, SendMessageOptions pOptions) { gameObjectField.SendMessage(pMethod, pValue, pOptions); }
		public void SendMessageUpwards(string pMethod) { gameObjectField.SendMessageUpwards(pMethod); }
		public void SendMessageUpwards(string pMethod, object pValue) { gameObjectField.SendMessageUpwards(pMethod, pValue); }
		public void SendMessageUpwards(string pMethod, object pValue, SendMessageOptions pOptions) { gameObjectField.SendMessageUpwards(pMethod, pValue, pOptions); }
		public void BroadcastMessage(string pMethod) { gameObjectField.BroadcastMessage(pMethod); }
		public void BroadcastMessage(string pMethod, object pValue) { gameObjectField.BroadcastMessage(pMethod, pValue); }
		public void BroadcastMessage(string pMethod, object pValue, SendMessageOptions pOptions) { gameObjectField.BroadcastMessage(pMethod, pValue, pOptions); }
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
		public bool isActiveAndEnabled { get { return onState; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator pRoutine) { return Engine.StartCoroutine(this, pRoutine, null); }
		public Coroutine StartCoroutine(string pMethod) { return Engine.StartCoroutine(this, pMethod, null, false); }
		public Coroutine StartCoroutine(string pMethod, object pValue) { return Engine.StartCoroutine(this, pMethod, pValue, true); }
		public void StopCoroutine(IEnumerator pRoutine) { Engine.StopCoroutines(this, pRoutine, null, null); }
		public void StopCoroutine(Coroutine pRoutine) { Engine.StopCoroutines(this, null, pRoutine, null); }
		public void StopCoroutine(string pMethod) { Engine.StopCoroutines(this, null, null, pMethod); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null, null, null); }

		public void Invoke(string pMethod, float pTime) { Engine.AddInvoke(this, pMethod, pTime, -1f); }
		public void InvokeRepeating(string pMethod, float pTime, float pRepeatRate) { Engine.AddInvoke(this, pMethod, pTime, pRepeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string pMethod) { Engine.CancelInvoke(this, pMethod); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		public bool IsInvoking(string pMethod) { return Engine.IsInvoking(this, pMethod); }

		public static void print(object pMessage) { Debug.Log(pMessage); }
	}
}
