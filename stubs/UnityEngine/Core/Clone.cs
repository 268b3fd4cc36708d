// Stand-in for the Unity engine (UnityEngine): Instantiate's copy and the serializer's defaults for new components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		private static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
		private static readonly Dictionary<Type, FieldInfo[]> cloneFields = new Dictionary<Type, FieldInfo[]>();
		private static readonly Dictionary<Type, bool> serializableClasses = new Dictionary<Type, bool>();

		internal static Object Clone(Object pOriginal, bool pPlaced, Vector3 pPosition, Quaternion pRotation)
		{
			if (pOriginal == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (!(pOriginal is GameObject) && !(pOriginal is Component))
			{
				Object copy = (Object)NewInstance(pOriginal.GetType());
				map[pOriginal] = copy;
				CopyFields(pOriginal, copy, map);
				copy.objectName = pOriginal.objectName + "(Clone)";
				return copy;
			}
			GameObject source = pOriginal as GameObject ?? ((Component)pOriginal).gameObjectField;
			Transform t = CloneNode(source.transformField, null, map);
			GameObject root = t.gameObjectField;
			root.objectName = source.objectName + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
					ApplyDefaults(pair.Value);
				}
			t.localPositionField = pPlaced ? pPosition : source.transformField.position;
			t.localRotationField = pPlaced ? pRotation : source.transformField.rotation;
			foreach (GameObject o in Subtree(root, false))
			{
				o.prefab = false;
				foreach (Component c in o.components) if (c is Behaviour) Register((Behaviour)c);
			}
			HierarchyChanged(root, false);
			object result;
			return map.TryGetValue(pOriginal, out result) ? (Object)result : root;
		}

		private static Transform CloneNode(Transform pSource, Transform pParent, Dictionary<object, object> pMap)
		{
			GameObject so = pSource.gameObjectField;
			GameObject go = new GameObject(so.objectName, true);
			go.layer = so.layer;
			go.tag = so.tag;
			go.activeSelfField = so.activeSelfField;
			Transform t = go.transformField;
			t.localPositionField = pSource.localPositionField;
			t.localRotationField = pSource.localRotationField;
			t.localScaleField = pSource.localScaleField;
			if (pParent != null) { t.parentField = pParent; pParent.children.Add(t); }
			pMap[so] = go;
			pMap[pSource] = t;
			foreach (Component c in so.components)
			{
				if (c is Transform) continue;
				Component n = (Component)NewInstance(c.GetType());
				n.gameObjectField = go;
				if (c is Behaviour) ((Behaviour)n).enabledField = ((Behaviour)c).enabledField;
				go.components.Add(n);
				pMap[c] = n;
			}
			foreach (Transform child in pSource.children) CloneNode(child, t, pMap);
			return t;
		}

		private static void CopyFields(object pSource, object pTarget, Dictionary<object, object> pMap)
		{
			foreach (FieldInfo f in Fields(pSource.GetType(), true)) f.SetValue(pTarget, CopyValue(f.GetValue(pSource), pMap));
		}

		private static object CopyValue(object pValue, Dictionary<object, object> pMap)
		{
			if (pValue == null) return null;
			object done;
			if (pMap.TryGetValue(pValue, out done)) return done;
			Type t = pValue.GetType();
			if (pValue is Object || t.IsValueType || pValue is string) return pValue;
			if (pValue is Array)
			{
				Array a = (Array)pValue;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				pMap[pValue] = n;
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), pMap), i);
				return n;
			}
			if (IsList(t))
			{
				IList n = (IList)Activator.CreateInstance(t);
				pMap[pValue] = n;
				foreach (object e in (IList)pValue) n.Add(CopyValue(e, pMap));
				return n;
			}
			if (pValue is IDictionary)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				pMap[pValue] = n;
				foreach (DictionaryEntry e in (IDictionary)pValue) n[e.Key] = CopyValue(e.Value, pMap);
				return n;
			}
			if (t.Assembly == typeof(Object).Assembly || SerializableClass(t))
			{
				object n = NewInstance(t);
				pMap[pValue] = n;
				CopyFields(pValue, n, pMap);
				return n;
			}
			return pValue;
		}

		internal static void ApplyDefaults(object pObject) { ApplyDefaults(pObject, new HashSet<Type>()); }

		private static void ApplyDefaults(object pObject, HashSet<Type> pStack)
		{
			Type type = pObject.GetType();
			if (!pStack.Add(type)) return;
			foreach (FieldInfo f in Fields(type, false))
			{
				Type ft = f.FieldType;
				object v = f.GetValue(pObject);
				if (v == null)
				{
					// A null field whose class is already being filled further up stays null here,
					// while Unity's serializer keeps creating nested instances down to a fixed
					// depth.
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (IsList(ft)) v = Activator.CreateInstance(ft);
					else if (SerializableClass(ft) && !pStack.Contains(ft)) v = NewInstance(ft);
					if (v == null) continue;
					f.SetValue(pObject, v);
				}
				if (SerializableClass(ft)) ApplyDefaults(v, pStack);
				else if (v is IList)
				{
					Type e = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null;
					if (e == null || !SerializableClass(e) || pStack.Contains(e)) continue;
					IList list = (IList)v;
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] == null) list[i] = NewInstance(e);
						ApplyDefaults(list[i], pStack);
					}
				}
			}
			pStack.Remove(type);
		}

		private static bool IsList(Type pType) { return pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(List<>); }

		private static bool StopType(Type pType)
		{
			return pType == null || pType == typeof(object) || pType == typeof(Object) || pType == typeof(Component) || pType == typeof(Behaviour) || pType == typeof(MonoBehaviour) || pType == typeof(ScriptableObject);
		}

		private static FieldInfo[] Fields(Type pType, bool pClone)
		{
			Dictionary<Type, FieldInfo[]> cache = pClone ? cloneFields : serializedFields;
			FieldInfo[] found;
			if (cache.TryGetValue(pType, out found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = pType; !StopType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (pClone ? !typeof(Delegate).IsAssignableFrom(f.FieldType) && (t.Assembly == typeof(Object).Assembly || IsSerialized(f)) : IsSerialized(f)) list.Add(f);
			return cache[pType] = list.ToArray();
		}

		private static bool IsSerialized(FieldInfo pField)
		{
			return !pField.IsInitOnly && !pField.IsLiteral && !pField.IsNotSerialized && (pField.IsPublic || pField.IsDefined(typeof(SerializeField), true)) && SerializableType(pField.FieldType);
		}

		private static bool SerializableType(Type pType)
		{
			if (pType.IsValueType || pType == typeof(string) || typeof(Object).IsAssignableFrom(pType)) return true;
			if (pType.IsArray) return pType.GetArrayRank() == 1 && SerializableType(pType.GetElementType());
			if (IsList(pType)) return SerializableType(pType.GetGenericArguments()[0]);
			return SerializableClass(pType);
		}

		private static bool SerializableClass(Type pType)
		{
			bool found;
			if (serializableClasses.TryGetValue(pType, out found)) return found;
			found = pType.IsClass && !pType.IsAbstract && !pType.IsArray && !typeof(Delegate).IsAssignableFrom(pType) && !typeof(Object).IsAssignableFrom(pType)
				&& pType.IsDefined(typeof(SerializableAttribute), false) && pType.Assembly != typeof(object).Assembly && !(pType.Namespace ?? "").StartsWith("System");
			return serializableClasses[pType] = found;
		}
	}
}
