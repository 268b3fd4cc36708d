// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in a text file in the save folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values;
		private const string FILE = "prefs.txt";

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				string file = Path.Combine(Engine.SavePath(), FILE);
				if (!File.Exists(file)) return values;
				foreach (string line in File.ReadAllLines(file))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string key = Uri.UnescapeDataString(parts[1]), v = Uri.UnescapeDataString(parts[2]);
					if (parts[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
					else if (parts[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
					else values[key] = v;
				}
				return values;
			}
		}

		private static void Set(string pKey, object pValue)
		{
			Values[pKey] = pValue;
			// Each change is written to disk at once, whereas Unity keeps changes in memory until
			// Save is called or the application quits.
			Save();
		}
		private static T Get<T>(string pKey, T pDefault)
		{
			object v;
			return Values.TryGetValue(pKey, out v) && v is T ? (T)v : pDefault;
		}

		public static void SetInt(string pKey, int pValue) { Set(pKey, pValue); }
		public static void SetFloat(string pKey, float pValue) { Set(pKey, pValue); }
		public static void SetString(string pKey, string pValue) { Set(pKey, pValue ?? ""); }
		public static int GetInt(string pKey) { return Get(pKey, 0); }
		public static int GetInt(string pKey, int pDefault) { return Get(pKey, pDefault); }
		public static float GetFloat(string pKey) { return Get(pKey, 0f); }
		public static bool HasKey(string pKey) { return Values.ContainsKey(pKey); }
		public static void DeleteKey(string pKey) { if (Values.Remove(pKey)) Save(); }

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string v = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(type).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(v)).Append('\n');
			}
			File.WriteAllText(Path.Combine(Engine.SavePath(), FILE), text.ToString());
		}
	}
}
