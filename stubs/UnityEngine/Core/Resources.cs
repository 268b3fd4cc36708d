// Stand-in for the Unity engine (UnityEngine): Resources (registered assets, else text files) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class TextAsset : Object
	{
		private readonly byte[] data;
		internal TextAsset(string pName, byte[] pData) { objectName = pName; data = pData; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		private static readonly string[] EXTENSIONS = { ".txt", ".xml", ".json", ".bytes" };

		public static Object Load(string pPath)
		{
			Object found;
			if (registered.TryGetValue(pPath, out found) || loaded.TryGetValue(pPath, out found)) return found;
			foreach (string e in EXTENSIONS)
			{
				string file = Path.Combine(Engine.resourcesFolder, pPath + e);
				if (!File.Exists(file)) continue;
				return loaded[pPath] = new TextAsset(Path.GetFileName(pPath), File.ReadAllBytes(file));
			}
			return null;
		}
		public static Object Load(string pPath, Type pType)
		{
			Object found = Load(pPath);
			return found != null && pType.IsInstanceOfType(found) ? found : null;
		}

		public static Object[] LoadAll(string pPath) { return LoadAll(pPath, typeof(Object)); }
		public static Object[] LoadAll(string pPath, Type pType)
		{
			string folder = pPath.TrimEnd('/') + "/";
			List<string> paths = new List<string>();
			// Only registered assets are returned, without the text files that Load falls back to,
			// whereas Unity's LoadAll returns every asset in the folder.
			foreach (string p in registered.Keys) if (p.StartsWith(folder, StringComparison.OrdinalIgnoreCase)) paths.Add(p);
			paths.Sort(StringComparer.OrdinalIgnoreCase);
			List<Object> list = new List<Object>();
			foreach (string p in paths) if (pType.IsInstanceOfType(registered[p])) list.Add(registered[p]);
			Object[] result = (Object[])Array.CreateInstance(pType, list.Count);
			list.CopyTo(result);
			return result;
		}

		/// <summary>
		/// The asset is loaded at once and the request is already done, whereas Unity loads in the
		/// background over later frames.
		/// </summary>
		public static ResourceRequest LoadAsync(string pPath) { return new ResourceRequest { asset = Load(pPath) }; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
