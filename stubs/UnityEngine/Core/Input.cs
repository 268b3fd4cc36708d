// Stand-in for the Unity engine (UnityEngine): Input and Screen, as set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		/// <summary>
		/// Only four keys are defined here, with the same values as in Unity's KeyCode, which has
		/// many more.
		/// </summary>
		Escape = 27, Space = 32, RightArrow = 275, LeftArrow = 276
	}

	public static class Input
	{
		internal static Vector3 mouse;
		internal static readonly bool[] buttons = new bool[3];
		private static readonly bool[] previousButtons = new bool[3];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> previousKeys = new HashSet<KeyCode>();
		internal static Touch[] touchList = new Touch[0];
		internal static string typed = "";

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int pButton) { return buttons[pButton]; }
		public static bool GetMouseButtonDown(int pButton) { return buttons[pButton] && !previousButtons[pButton]; }
		public static bool GetMouseButtonUp(int pButton) { return !buttons[pButton] && previousButtons[pButton]; }
		public static bool GetKey(KeyCode pKey) { return keys.Contains(pKey); }
		public static bool GetKeyDown(KeyCode pKey) { return keys.Contains(pKey) && !previousKeys.Contains(pKey); }
		public static bool GetKeyUp(KeyCode pKey) { return !keys.Contains(pKey) && previousKeys.Contains(pKey); }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static Touch GetTouch(int pIndex) { return touchList[pIndex]; }
		public static string inputString { get { return typed; } }

		internal static void EndFrame()
		{
			buttons.CopyTo(previousButtons, 0);
			previousKeys.Clear();
			previousKeys.UnionWith(keys);
			typed = "";
		}

		internal static void Clear()
		{
			mouse = Vector3.zero;
			for (int i = 0; i < 3; i++) buttons[i] = previousButtons[i] = false;
			keys.Clear();
			previousKeys.Clear();
			touchList = new Touch[0];
			typed = "";
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These fixed defaults can be set by any code, whereas in Unity Screen width, height and
		/// dpi are read-only and report the real display.
		/// </summary>
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 326f;
	}
}
