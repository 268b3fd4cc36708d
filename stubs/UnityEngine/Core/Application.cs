// Stand-in for the Unity engine (UnityEngine): Application and SceneManager.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath { get { return Engine.SavePath(); } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string loadedLevelName { get { return Engine.sceneName; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }

		public static void LoadLevel(string pName) { Engine.LoadScene(pName); }
		public static void OpenURL(string pURL) { Console.WriteLine("OpenURL: " + pURL); }
		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Engine.quitRequested = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public bool isLoaded { get { return true; } }
	}

	public static class SceneManager
	{
		public static void LoadScene(string pName) { Engine.LoadScene(pName); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }
	}
}
