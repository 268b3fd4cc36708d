// Stand-in for the Unity engine (UnityEngine): WWW as a real HTTP request in the background, and WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string pName, string pValue) { fields.Add(new KeyValuePair<string, string>(pName, pValue)); }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private volatile bool done;
		private string errorField;

		public readonly string url;

		public WWW(string pURL) : this(pURL, (HttpContent)null) { }
		public WWW(string pURL, WWWForm pForm) : this(pURL, new FormUrlEncodedContent(pForm.fields)) { }
		private WWW(string pURL, HttpContent pContent)
		{
			url = pURL;
			Task.Run(() => Request(pContent));
		}

		private async Task Request(HttpContent pContent)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					File.ReadAllBytes(new Uri(url).LocalPath);
					return;
				}
				using (HttpResponseMessage r = pContent == null ? await client.GetAsync(url) : await client.PostAsync(url, pContent))
				{
					if (!r.IsSuccessStatusCode) errorField = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				errorField = e is TaskCanceledException ? "Request timeout" : e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			finally { done = true; }
		}

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? errorField : null; } }
		/// <summary>
		/// A new blank 2x2 texture is returned, whatever was downloaded, because the response body
		/// is never kept.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2); } }
		public AssetBundle assetBundle { get { return null; } }
		public AudioClip GetAudioClip(bool pThreeD, bool pStream, AudioType pType) { return done && errorField == null ? AudioClip.Create(url, 1, 1, 44100, false) : null; }
		public override bool keepWaiting { get { return !done; } }
		public void Dispose() { }

		/// <summary>
		/// The version is ignored and nothing is cached, so every call downloads again, unlike
		/// Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string pURL, int pVersion) { return new WWW(pURL); }
	}
}
