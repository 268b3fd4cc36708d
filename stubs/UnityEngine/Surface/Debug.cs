// Stand-in for Unity's Debug: messages go to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object pMessage) { Console.WriteLine(pMessage ?? "Null"); }
		public static void Log(object pMessage, Object pContext) { Log(pMessage); }
		public static void LogWarning(object pMessage) { Console.WriteLine("Warning: " + (pMessage ?? "Null")); }
		public static void LogWarning(object pMessage, Object pContext) { LogWarning(pMessage); }
		public static void LogError(object pMessage) { Console.WriteLine("Error: " + (pMessage ?? "Null")); }
		public static void LogError(object pMessage, Object pContext) { LogError(pMessage); }
		public static void LogException(Exception pException) { Console.WriteLine("Exception: " + pException); }
		public static void LogException(Exception pException, Object pContext) { LogException(pException); }
		public static void Break() { }
	}
}
