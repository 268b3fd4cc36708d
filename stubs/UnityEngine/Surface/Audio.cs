// Stand-in for Unity's audio: sources keep their state and advance through their clip's length; no sound is output.
using System;

namespace UnityEngine
{
	public enum AudioType { }

	public struct AudioConfiguration { }

	public static class AudioSettings
	{
		public delegate void AudioConfigurationChangeHandler(bool deviceWasChanged);

		private static AudioConfiguration configuration;

		public static event AudioConfigurationChangeHandler OnAudioConfigurationChanged;

		/// <summary>
		/// This is the host's real time since startup, read as a float, whereas Unity's dspTime is
		/// the audio system's own double-precision clock.
		/// </summary>
		public static double dspTime { get { return Time.realtimeSinceStartup; } }

		public static AudioConfiguration GetConfiguration() { return configuration; }

		public static bool Reset(AudioConfiguration pConfiguration)
		{
			configuration = pConfiguration;
			if (OnAudioConfigurationChanged != null) OnAudioConfigurationChanged(false);
			return true;
		}
	}

	public class AudioClip : Object
	{
		private float[] data;

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string pName, int pLengthSamples, int pChannels, int pFrequency, bool pStream)
		{
			AudioClip c = new AudioClip();
			c.name = pName;
			c.samples = pLengthSamples;
			c.channels = pChannels;
			c.frequency = pFrequency;
			return c;
		}

		public bool GetData(float[] pData, int pOffsetSamples)
		{
			for (int i = 0; i < pData.Length; i++)
			{
				int n = pOffsetSamples * channels + i;
				pData[i] = data != null && n < data.Length ? data[n] : 0f;
			}
			return true;
		}

		public bool SetData(float[] pData, int pOffsetSamples)
		{
			if (data == null) data = new float[samples * channels];
			int start = pOffsetSamples * channels;
			Array.Copy(pData, 0, data, start, Math.Min(pData.Length, data.Length - start));
			return true;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		private bool playing;
		private double startAt;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float panStereo;
		public bool mute;
		public bool loop;
		public bool ignoreListenerPause;
		public float time;

		public bool isPlaying { get { return playing && clip != null; } }

		public void Play()
		{
			if (playing) time = 0f;
			playing = clip != null;
			startAt = 0;
		}

		public void PlayScheduled(double pTime)
		{
			Play();
			startAt = pTime;
		}

		public void Stop()
		{
			playing = false;
			time = 0f;
		}

		private void Update()
		{
			if (!isPlaying || (AudioListener.pause && !ignoreListenerPause) || AudioSettings.dspTime < startAt) return;
			// Time only advances by unscaled frame time times the pitch's absolute value, and no
			// samples are mixed, unlike Unity.
			time += Time.unscaledDeltaTime * Math.Abs(pitch);
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}
	}
}
