// Stand-in for the Unity engine (UnityEngine): Time, advanced by the host's fixed step.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get { return Engine.fixedStep; } }
		public static float time { get { return (float)Engine.time; } }
		public static float realtimeSinceStartup { get { return (float)Engine.unscaledTime; } }
		public static int frameCount { get { return Engine.frameCount; } }

		internal static void Clear()
		{
			deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
		}
	}
}
