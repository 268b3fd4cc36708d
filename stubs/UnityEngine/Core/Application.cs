// Stand-in for the Unity engine (UnityEngine): Application and SceneManager.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath { get { return Engine.SavePath(); } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static void LoadLevel(string pName) { Engine.LoadScene(pName); }
		/// <summary>
		/// Only prints the URL; Unity opens it in a browser.
		/// </summary>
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
	public static class SceneManager { }
}
