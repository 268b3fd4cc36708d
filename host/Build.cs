// Helpers that build prefabs and scene content the way Unity's editor would have serialized them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Build
{
	static readonly Type[] inputControls = { typeof(InputColliderTouchButton), typeof(GameUIButtonScaleDown), typeof(GameUIButtonScale), typeof(InputColliderTouchSlider), typeof(InputColliderTouchDragger), typeof(InputColliderTouchSwipe), typeof(InputColliderTouchRotator), typeof(InputColliderTouchKeyboardBinder) };
	/// <summary>
	/// Fill adds these concrete types for fields declared as the abstract keys, e.g. a Collider
	/// field gets a BoxCollider.
	/// </summary>
	static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
	{
		{ typeof(Collider), typeof(BoxCollider) },
		{ typeof(Collider2D), typeof(BoxCollider2D) },
		{ typeof(Renderer), typeof(MeshRenderer) },
		{ typeof(tk2dBaseSprite), typeof(tk2dSprite) },
	};

	public static GameObject Obj(string pName, GameObject pParent = null, params Type[] pTypes)
	{
		GameObject go = Engine.CreatePrefab(pName, pParent != null ? pParent.transform : null);
		foreach (Type t in pTypes)
		{
			go.AddComponent(t);
		}
		return go;
	}

	/// <summary>
	/// Reuses an existing component only when its type is exactly T. GetComponent can return a
	/// subclass, and then a separate T is added. The setter runs before Add returns.
	/// </summary>
	public static T Add<T>(GameObject pGo, Action<T> pSet = null) where T : Component
	{
		T c = pGo.GetComponent<T>();
		if (c == null || c.GetType() != typeof(T))
		{
			c = pGo.AddComponent<T>();
		}
		if (pSet != null)
		{
			pSet(c);
		}
		return c;
	}

	public static T Child<T>(GameObject pParent, string pName, Action<T> pSet = null) where T : Component
	{
		return Add(Obj(pName, pParent), pSet);
	}

	public static T Button<T>(GameObject pParent, string pName, Action<T> pSet = null) where T : Component
	{
		GameObject go = Obj(pName, pParent, typeof(BoxCollider));
		return Add(go, pSet);
	}

	public static List<GameObject> Children(GameObject pParent, string pName, int pCount)
	{
		return Enumerable.Range(0, pCount).Select(i => Obj(pName + i, pParent)).ToList();
	}

	/// <summary>
	/// Each event is "name@seconds", parsed with invariant culture so "4.5" reads alike in every
	/// locale. An entry with no "@" fires at pLength, e.g. "Kill" in a 6-second clip fires at 6.
	/// </summary>
	public static AnimationClip Clip(float pLength, params string[] pEvents)
	{
		AnimationClip clip = new AnimationClip();
		clip.legacy = true;
		clip.length = pLength;
		foreach (string e in pEvents)
		{
			string[] parts = e.Split('@');
			AnimationEvent ev = new AnimationEvent();
			ev.functionName = parts[0];
			ev.time = parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : pLength;
			clip.AddEvent(ev);
		}
		return clip;
	}

	public static Animation Anim(GameObject pGo, params (string name, AnimationClip clip)[] pClips)
	{
		Animation a = Add<Animation>(pGo);
		// Reuses any Animation already on the object, so repeat calls add clips; an unnamed clip
		// takes its key as its name.
		a.playAutomatically = false;
		foreach (var c in pClips)
		{
			if (string.IsNullOrEmpty(c.clip.name))
			{
				c.clip.name = c.name;
			}
			a.AddClip(c.clip, c.name);
		}
		return a;
	}

	public static T Dialog<T>(string pName, Action<T> pSet = null, bool pPause = true) where T : Dialog
	{
		GameObject go = Obj(pName);
		Animation a = Anim(go, ("In", Clip(0.25f, "Event_Opened")), ("Out", Clip(0.25f, "Event_Closed")), ("Activate", Clip(0.25f)), ("Deactivate", Clip(0.25f)));
		// Activate and Deactivate play on layer 1 and clamp forever, so they hold their last frame
		// above In and Out on layer 0.
		a["Activate"].layer = a["Deactivate"].layer = 1;
		a["Activate"].wrapMode = a["Deactivate"].wrapMode = WrapMode.ClampForever;
		T d = Add<T>(go, pSet);
		d.name = pName;
		d.pause = pPause;
		return d;
	}

	/// <summary>
	/// Works breadth-first over every component, inactive ones included. Each serialized,
	/// game-defined field that is still null gets a child named after the field; the field is set
	/// to that child or to a component added to it. The child's components are then queued so their
	/// fields are filled in turn.
	/// </summary>
	public static void Fill(GameObject pRoot)
	{
		Queue<Component> todo = new Queue<Component>(pRoot.GetComponentsInChildren<Component>(true));
		while (todo.Count > 0)
		{
			Component c = todo.Dequeue();
			// Walks up the class chain and stops at the first UnityEngine type, so engine fields
			// are left alone.
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetCustomAttribute<NonSerializedAttribute>() != null || f.GetCustomAttribute<HideInInspector>() != null || f.Name == "localCamera" || f.Name == "camera" || f.Name == "RewardIncentiveDialogInstance" || f.GetValue(c) != null)
					{
						continue;
					}
					Type ft = f.FieldType;
					bool control = inputControls.Contains(ft);
					// Only GameObject fields, input controls and engine component types get
					// placeholders; other field types stay null.
					if (ft != typeof(GameObject) && !control && !(typeof(Component).IsAssignableFrom(ft) && ft.Assembly == typeof(GameObject).Assembly))
					{
						continue;
					}
					GameObject go = Obj(f.Name, c.gameObject);
					if (ft == typeof(GameObject))
					{
						f.SetValue(c, go);
						continue;
					}
					if (control)
					{
						go.AddComponent<BoxCollider>();
					}
					Type ct = concrete.ContainsKey(ft) ? concrete[ft] : ft;
					// Transform cannot be added as a component, so a Transform field gets the
					// child's own transform.
					Component added = ct == typeof(Transform) ? go.transform : go.AddComponent(ct);
					f.SetValue(c, added);
					foreach (Component n in go.GetComponents<Component>())
					{
						todo.Enqueue(n);
					}
				}
			}
		}
	}
}
