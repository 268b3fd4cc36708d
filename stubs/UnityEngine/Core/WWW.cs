// Stand-in for the Unity engine (UnityEngine): WWW as a real HTTP request in the background, and WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string pName, string pValue) { fields.Add(new KeyValuePair<string, string>(pName, pValue)); }
		public void AddField(string pName, int pValue) { AddField(pName, pValue.ToString()); }
		public byte[] data { get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; } }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private volatile bool done;
		private string errorField;
		private byte[] data;

		public readonly string url;

		public WWW(string pURL) : this(pURL, (HttpContent)null) { }
		public WWW(string pURL, WWWForm pForm) : this(pURL, new FormUrlEncodedContent(pForm.fields)) { }
		public WWW(string pURL, byte[] pPostData) : this(pURL, new ByteArrayContent(pPostData)) { }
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
					data = File.ReadAllBytes(new Uri(url).LocalPath);
					return;
				}
				using (HttpResponseMessage r = pContent == null ? await client.GetAsync(url) : await client.PostAsync(url, pContent))
				{
					data = await r.Content.ReadAsByteArrayAsync();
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
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(2, 2); } }
		public AssetBundle assetBundle { get { return null; } }
		public AudioClip GetAudioClip(bool pThreeD, bool pStream, AudioType pType) { return done && errorField == null ? AudioClip.Create(url, 1, 1, 44100, false) : null; }
		public override bool keepWaiting { get { return !done; } }
		public void Dispose() { }

		public static WWW LoadFromCacheOrDownload(string pURL, int pVersion) { return new WWW(pURL); }
	}
}
