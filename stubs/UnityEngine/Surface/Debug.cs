// Stand-in for Unity's Debug: messages go to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object pMessage) { Console.WriteLine(pMessage ?? "Null"); }
		public static void LogWarning(object pMessage) { Console.WriteLine("Warning: " + (pMessage ?? "Null")); }
		public static void LogError(object pMessage) { Console.WriteLine("Error: " + (pMessage ?? "Null")); }
		public static void Break() { }
	}
}
