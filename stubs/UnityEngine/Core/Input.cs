// Stand-in for the Unity engine (UnityEngine): Input and Screen, as set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		internal static Vector3 mouse;
		internal static readonly bool[] buttons = new bool[3];
		private static readonly bool[] previousButtons = new bool[3];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> previousKeys = new HashSet<KeyCode>();
		internal static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int pButton) { return buttons[pButton]; }
		public static bool GetMouseButtonDown(int pButton) { return buttons[pButton] && !previousButtons[pButton]; }
		public static bool GetMouseButtonUp(int pButton) { return !buttons[pButton] && previousButtons[pButton]; }
		public static bool GetKey(KeyCode pKey) { return keys.Contains(pKey); }
		public static bool GetKeyDown(KeyCode pKey) { return keys.Contains(pKey) && !previousKeys.Contains(pKey); }
		public static bool GetKeyUp(KeyCode pKey) { return !keys.Contains(pKey) && previousKeys.Contains(pKey); }
		public static bool anyKey { get { return keys.Count > 0 || buttons[0] || buttons[1] || buttons[2]; } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static Touch GetTouch(int pIndex) { return touchList[pIndex]; }

		internal static void EndFrame()
		{
			buttons.CopyTo(previousButtons, 0);
			previousKeys.Clear();
			previousKeys.UnionWith(keys);
		}

		internal static void Clear()
		{
			mouse = Vector3.zero;
			for (int i = 0; i < 3; i++) buttons[i] = previousButtons[i] = false;
			keys.Clear();
			previousKeys.Clear();
			touchList = new Touch[0];
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; } = 326f;
	}
}
