// Stand-in for the Unity engine (UnityEngine): the frame loop, object lifecycle, messages and the host API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static float fixedStep = 1f / 60f;
		public static int frameCount;
		public static string saveFolder = "save";
		public static string resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static GameObject pointerTarget;
		public static bool quitRequested;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		private static readonly List<Behaviour> starts = new List<Behaviour>();
		private static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static double time, unscaledTime;
		private static string pendingScene;
		private static bool frameRunning, loading;
		private const double EPSILON = 1e-5;

		#region Host
		public static void RegisterScene(string pName, Action pBuild) { scenes[pName] = pBuild; }
		public static void RegisterResource(string pPath, Object pAsset) { Resources.registered[pPath] = pAsset; }

		public static GameObject CreatePrefab(string pName, Transform pParent = null)
		{
			GameObject go = new GameObject(pName, true);
			if (pParent != null) go.transformField.SetParent(pParent, false);
			return go;
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject o in objects.ToArray()) if (!o.destroyed && !o.prefab) yield return o;
		}

		public static void LoadScene(string pName)
		{
			// Outside a step, the scene is built at once, while Unity finishes a LoadScene only on
			// the next frame; during a step it waits until the step ends.
			if (frameRunning || loading) pendingScene = pName;
			else DoLoadScene(pName);
		}

		private static void DoLoadScene(string pName)
		{
			Action build;
			if (!scenes.TryGetValue(pName, out build))
			{
				Console.WriteLine("Scene '" + pName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			loading = true;
			try
			{
				foreach (GameObject o in SceneObjects())
					if (o.transformField.parentField == null && !o.keepOnLoad && !o.destroyed) DestroyNow(o);
				build();
			}
			finally { loading = false; }
		}

		public static void Step()
		{
			frameRunning = true;
			try
			{
				frameCount++;
				// Each step advances time by fixedStep scaled by timeScale, so deltaTime is the
				// same every frame, while Unity measures real frame time.
				Time.unscaledDeltaTime = fixedStep;
				Time.deltaTime = fixedStep * Time.timeScale;
				time += Time.deltaTime;
				unscaledTime += fixedStep;
				RunStarts();
				// FixedUpdate runs exactly once per step here, while Unity runs it zero or more
				// times per frame to keep a fixed rate.
				Broadcast("FixedUpdate");
				Broadcast("Update");
				ResumeCoroutines(false);
				RunInvokes();
				Broadcast("LateUpdate");
				// OnGUI is called once per step, while Unity calls it once for each GUI event,
				// layout and repaint in a frame.
				Broadcast("OnGUI");
				ResumeCoroutines(true);
				RunDestroys();
			}
			finally { frameRunning = false; }
			Input.EndFrame();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				DoLoadScene(name);
			}
		}

		public static void SetTouches(params Touch[] pTouches) { Input.touchList = pTouches ?? new Touch[0]; }
		public static void SetKey(KeyCode pKey, bool pDown) { if (pDown) Input.keys.Add(pKey); else Input.keys.Remove(pKey); }
		public static void SetInputString(string pText) { Input.typed = pText; }

		public static void SendToAll(string pMessage, object pArgument)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (!b.destroyed && b.awoken && b.gameObjectField.activeInHierarchy) Call(b, pMessage, pArgument, true);
		}

		public static void Reset()
		{
			foreach (GameObject o in SceneObjects()) if (o.transformField.parentField == null) DestroyNow(o);
			foreach (GameObject o in objects) { o.destroyed = true; foreach (Component c in o.components) c.destroyed = true; }
			objects.Clear();
			behaviours.Clear();
			starts.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			scenes.Clear();
			Resources.registered.Clear();
			Resources.loaded.Clear();
			PlayerPrefs.values = null;
			Input.Clear();
			time = unscaledTime = 0;
			frameCount = 0;
			Time.Clear();
			pendingScene = null;
			pointerTarget = null;
			quitRequested = false;
		}

		internal static string SavePath()
		{
			// Saves go to a folder under the working directory, created on demand, while Unity
			// uses a per-user location.
			string path = Path.GetFullPath(saveFolder);
			Directory.CreateDirectory(path);
			return path;
		}
		#endregion

		#region Lifecycle
		internal static object NewInstance(Type pType)
		{
			try { return Activator.CreateInstance(pType, true); }
			catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(pType); }
		}

		internal static Component AddComponent(GameObject pObject, Type pType)
		{
			if (pType == typeof(Transform)) return pObject.transformField;
			foreach (RequireComponent r in pType.GetCustomAttributes(typeof(RequireComponent), true))
				if (pObject.GetComponent(r.m_Type0) == null) AddComponent(pObject, r.m_Type0);
			Component c = (Component)NewInstance(pType);
			c.gameObjectField = pObject;
			pObject.components.Add(c);
			ApplyDefaults(c);
			if (!pObject.prefab && c is Behaviour)
			{
				Register((Behaviour)c);
				Wake((Behaviour)c);
			}
			return c;
		}

		private static void Register(Behaviour pBehaviour)
		{
			behaviours.Add(pBehaviour);
			starts.Add(pBehaviour);
		}

		private static void Wake(Behaviour pBehaviour)
		{
			if (pBehaviour.destroyed || pBehaviour.gameObjectField.prefab || !pBehaviour.gameObjectField.activeInHierarchy) return;
			if (!pBehaviour.awoken)
			{
				pBehaviour.awoken = true;
				Call(pBehaviour, "Awake", null, false);
			}
			if (pBehaviour.enabledField && !pBehaviour.onState && !pBehaviour.destroyed && pBehaviour.gameObjectField.activeInHierarchy)
			{
				pBehaviour.onState = true;
				Call(pBehaviour, "OnEnable", null, false);
			}
		}

		private static void Disable(Behaviour pBehaviour)
		{
			if (!pBehaviour.onState) return;
			pBehaviour.onState = false;
			Call(pBehaviour, "OnDisable", null, false);
		}

		internal static void EnabledChanged(Behaviour pBehaviour)
		{
			if (pBehaviour.enabledField) Wake(pBehaviour);
			else Disable(pBehaviour);
		}

		internal static void HierarchyChanged(GameObject pObject, bool pWasActive)
		{
			if (pObject.prefab || pObject.destroyed) return;
			bool now = pObject.activeInHierarchy;
			if (now && !pWasActive)
			{
				foreach (GameObject o in Subtree(pObject, true))
					foreach (Component c in o.components.ToArray()) if (c is Behaviour) Wake((Behaviour)c);
			}
			else if (!now && pWasActive)
			{
				foreach (GameObject o in Subtree(pObject, false))
					foreach (Component c in o.components.ToArray())
						if (c is Behaviour)
						{
							Disable((Behaviour)c);
							StopCoroutines((Behaviour)c);
						}
			}
		}

		internal static List<GameObject> Subtree(GameObject pObject, bool pActiveOnly)
		{
			List<GameObject> list = new List<GameObject>();
			if (!pActiveOnly || pObject.activeInHierarchy) AddSubtree(pObject.transformField, pActiveOnly, list);
			return list;
		}
		private static void AddSubtree(Transform pTransform, bool pActiveOnly, List<GameObject> pList)
		{
			pList.Add(pTransform.gameObjectField);
			foreach (Transform c in pTransform.children)
				if (!pActiveOnly || c.gameObjectField.activeSelfField) AddSubtree(c, pActiveOnly, pList);
		}

		private static void RunStarts()
		{
			for (int pass = 0; pass < 100 && starts.Count > 0; pass++)
			{
				bool any = false;
				foreach (Behaviour b in starts.ToArray())
				{
					if (b.destroyed) { starts.Remove(b); continue; }
					if (!b.onState || b.started) continue;
					b.started = true;
					starts.Remove(b);
					any = true;
					Call(b, "Start", null, false);
				}
				if (!any) break;
			}
		}

		private static void Broadcast(string pMessage)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b.started && b.onState && !b.destroyed) Call(b, pMessage, null, false);
		}

		internal static void QueueDestroy(Object pObject, float pDelay)
		{
			if ((object)pObject == null || pObject.destroyed) return;
			destroyQueue.Add(new KeyValuePair<Object, double>(pObject, time + pDelay));
		}

		private static void RunDestroys()
		{
			List<Object> due = new List<Object>();
			for (int i = 0; i < destroyQueue.Count; i++)
				if (destroyQueue[i].Value <= time + EPSILON) { due.Add(destroyQueue[i].Key); destroyQueue.RemoveAt(i--); }
			foreach (Object o in due) DestroyNow(o);
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		internal static void DestroyNow(Object pObject)
		{
			if ((object)pObject == null || pObject.destroyed) return;
			if (pObject is GameObject)
			{
				GameObject go = (GameObject)pObject;
				List<GameObject> list = Subtree(go, false);
				if (!go.prefab)
				{
					foreach (GameObject o in list) foreach (Component c in o.components.ToArray()) if (c is Behaviour) Disable((Behaviour)c);
					foreach (GameObject o in list) foreach (Component c in o.components.ToArray()) if (c is Behaviour && ((Behaviour)c).awoken && !c.destroyed) Call(c, "OnDestroy", null, false);
				}
				foreach (GameObject o in list)
				{
					o.destroyed = true;
					foreach (Component c in o.components) c.destroyed = true;
				}
				Transform parent = go.transformField.parentField;
				if (parent != null) parent.children.Remove(go.transformField);
			}
			else if (pObject is Transform)
			{
				Console.WriteLine("Can't destroy Transform component of '" + pObject.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			}
			else if (pObject is Component)
			{
				Component c = (Component)pObject;
				if (c is Behaviour && !c.gameObjectField.prefab)
				{
					Disable((Behaviour)c);
					if (((Behaviour)c).awoken) Call(c, "OnDestroy", null, false);
				}
				c.destroyed = true;
				c.gameObjectField.components.Remove(c);
			}
			else pObject.destroyed = true;
		}

		internal static Object[] FindObjects(Type pType)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject o in SceneObjects())
			{
				if (!o.activeInHierarchy) continue;
				if (pType.IsInstanceOfType(o)) list.Add(o);
				else foreach (Component c in o.components) if (pType.IsInstanceOfType(c)) list.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(pType, list.Count);
			list.CopyTo(result);
			return result;
		}
		#endregion

		#region Messages
		private static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		internal static MethodInfo FindMethod(Type pType, string pName, bool pHasArgument)
		{
			var key = (pType, pName, pHasArgument);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = pType; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != pName || m.IsGenericMethodDefinition) continue;
					int count = m.GetParameters().Length;
					if (count > 1) continue;
					if (found == null || (count == 1) == pHasArgument) found = m;
				}
			}
			methods[key] = found;
			return found;
		}

		internal static bool Call(Object pTarget, string pName, object pArgument, bool pHasArgument)
		{
			MethodInfo m = FindMethod(pTarget.GetType(), pName, pHasArgument);
			if (m == null) return false;
			ParameterInfo[] parameters = m.GetParameters();
			object[] args = parameters.Length == 0 ? null : new[] { Convert(pArgument, parameters[0].ParameterType) };
			try
			{
				object result = m.Invoke(pTarget, args);
				if (result is IEnumerator && pTarget is MonoBehaviour) StartCoroutine((MonoBehaviour)pTarget, (IEnumerator)result);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return true;
		}

		private static object Convert(object pValue, Type pType)
		{
			if (pValue != null && pType.IsInstanceOfType(pValue)) return pValue;
			if (pValue is IConvertible && (pType.IsPrimitive || pType == typeof(string) || pType.IsEnum))
			{
				try { return pType.IsEnum ? Enum.ToObject(pType, pValue) : System.Convert.ChangeType(pValue, pType, System.Globalization.CultureInfo.InvariantCulture); }
				catch (Exception) { }
			}
			return pType.IsValueType ? Activator.CreateInstance(pType) : null;
		}

		internal static void LogException(Exception pException)
		{
			Console.WriteLine("Exception: " + pException.GetType().Name + ": " + pException.Message + Environment.NewLine + pException.StackTrace);
		}

		internal static void Send(GameObject pObject, string pMethod, object pValue, bool pHasValue, SendMessageOptions pOptions)
		{
			bool received = false;
			foreach (Component c in pObject.components.ToArray())
				if (!c.destroyed && Call(c, pMethod, pValue, pHasValue)) received = true;
			if (!received && pOptions == SendMessageOptions.RequireReceiver)
				Console.WriteLine("SendMessage " + pMethod + " has no receiver!");
		}
		#endregion
	}
}
