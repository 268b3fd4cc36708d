// Stand-in for Unity's legacy Animation and the Animator: clips play for their length and send their events by name, and a clip stops the others of its layer; nothing is animated; a clip's path crosses the volumes it names.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Loop = 2, ClampForever = 8 }

	public class AnimationEvent
	{
		public string functionName = "";
		public float time;
		internal string mover;
		internal string volumeTag;

		internal void Send(GameObject pTarget)
		{
			if (volumeTag != null)
			{
				Engine.Cross(pTarget, mover, volumeTag, functionName);
				return;
			}
			// The event object itself is always the argument. Unity can instead pass the receiving
			// method a number, string or object parameter stored on the event, and these events
			// carry none.
			pTarget.SendMessage(functionName, this);
		}

		internal static void SendPassed(AnimationClip pClip, float pFrom, float pTo, GameObject pTarget)
		{
			foreach (AnimationEvent e in pClip.events)
				if (e.time > pFrom && e.time <= pTo && pTarget != null) e.Send(pTarget);
		}
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public float length;
		public WrapMode wrapMode;
		public bool legacy;

		public void AddEvent(AnimationEvent pEvent)
		{
			events.Add(pEvent);
			events.Sort((pA, pB) => pA.time.CompareTo(pB.time));
		}

		/// <summary>
		/// Has no Unity counterpart. At pTime, Engine.Cross hands pMessage to SendTrigger for the
		/// child at path pMover and the first active object tagged pVolumeTag, and does nothing if
		/// either is missing.
		/// </summary>
		public void AddCrossing(float pTime, string pMover, string pVolumeTag, string pMessage)
		{
			AddEvent(new AnimationEvent() { time = pTime, mover = pMover, volumeTag = pVolumeTag, functionName = pMessage });
		}
	}

	public class AnimationState
	{
		internal float sent = -1f;
		internal float current;

		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float weight;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;

		public float time { get { return current; } set { current = value; sent = value > 0f ? value : -1f; } }
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		private List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string pName] { get { return states.Find(oState => oState.name == pName); } }

		public void AddClip(AnimationClip pClip, string pName)
		{
			AnimationState s = this[pName];
			if (s == null) states.Add(s = new AnimationState() { name = pName });
			s.clip = pClip;
			s.wrapMode = pClip.wrapMode != WrapMode.Default ? pClip.wrapMode : wrapMode;
		}

		public bool Play()
		{
			if (clip == null) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}

		public bool Play(string pName)
		{
			AnimationState s = this[pName];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + pName + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState o in states)
				if (o != s && o.layer == s.layer) Stop(o);
			if (!s.enabled) s.sent = s.current > 0f ? s.current : -1f;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void Stop() { foreach (AnimationState s in states) Stop(s); }
		private void Stop(AnimationState pState) { pState.enabled = false; pState.time = 0f; pState.weight = 0f; }

		public bool IsPlaying(string pName) { AnimationState s = this[pName]; return s != null && s.enabled; }

		/// <summary>
		/// Does nothing in this stub, whereas Unity writes the current pose of the enabled states
		/// onto the object.
		/// </summary>
		public void Sample() { }

		private void Start()
		{
			if (playAutomatically) Play();
		}

		private void Update()
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled || s.clip == null) continue;
				s.current += Time.deltaTime * s.speed;
				float length = s.length;
				if (s.current < length)
				{
					AnimationEvent.SendPassed(s.clip, s.sent, s.current, gameObject);
					s.sent = s.current;
					if (s.current < 0f && s.wrapMode != WrapMode.ClampForever) Stop(s);
					continue;
				}
				AnimationEvent.SendPassed(s.clip, s.sent, length, gameObject);
				if (!s.enabled) continue;
				if (s.wrapMode == WrapMode.Loop && length > 0f)
				{
					s.current %= length;
					AnimationEvent.SendPassed(s.clip, -1f, s.current, gameObject);
					s.sent = s.current;
				}
				else if (s.wrapMode == WrapMode.ClampForever) s.time = length;
				else Stop(s);
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;

		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + stateName); } }
		public int nameHash { get { return fullPathHash; } }

		public bool IsName(string pName) { return stateName != null && (pName == stateName || pName == "Base Layer." + stateName); }
	}

	public class Animator : Behaviour
	{
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		private Dictionary<string, int> integers = new Dictionary<string, int>();
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private List<string> triggers = new List<string>();
		private Dictionary<string, AnimationClip> triggerClips = new Dictionary<string, AnimationClip>();
		private string state = "";
		private string previousState = "";
		private AnimationClip playing;
		private AnimationClip entry;
		private float time;
		private float sent;

		public float speed = 1f;

		/// <summary>
		/// Always 1 here, whereas Unity gives the controller's layer count.
		/// </summary>
		public int layerCount { get { return 1; } }

		public static int StringToHash(string pName)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(pName))
			{
				crc ^= b;
				for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		public void AddTriggerClip(string pTrigger, AnimationClip pClip) { triggerClips[pTrigger] = pClip; }
		public void SetEntryClip(AnimationClip pClip) { entry = pClip; }

		public void SetTrigger(string pName)
		{
			AnimationClip c;
			if (triggerClips.TryGetValue(pName, out c)) PlayClip(c);
			else if (!triggers.Contains(pName)) triggers.Add(pName);
		}
		public void ResetTrigger(string pName) { triggers.Remove(pName); }
		public void SetBool(string pName, bool pValue) { bools[pName] = pValue; }
		public void SetFloat(string pName, float pValue) { floats[pName] = pValue; }
		public void SetInteger(string pName, int pValue) { integers[pName] = pValue; }
		public int GetInteger(string pName) { int v; return integers.TryGetValue(pName, out v) ? v : 0; }

		/// <summary>
		/// pLayer is ignored, whereas Unity returns the state of the given layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int pLayer)
		{
			return new AnimatorStateInfo() { stateName = state };
		}

		private void PlayClip(AnimationClip pClip)
		{
			if (playing == null) previousState = state;
			playing = pClip;
			state = pClip.name;
			time = 0f;
			sent = -1f;
		}

		private void Start()
		{
			if (entry != null) PlayClip(entry);
		}

		private void Update()
		{
			if (playing == null) return;
			time += Time.deltaTime * speed;
			AnimationClip c = playing;
			AnimationEvent.SendPassed(c, sent, Mathf.Min(time, c.length), gameObject);
			sent = time;
			if (playing != c || time < c.length) return;
			if (c.wrapMode == WrapMode.Loop && c.length > 0f)
			{
				time %= c.length;
				AnimationEvent.SendPassed(c, -1f, time, gameObject);
				sent = time;
			}
			else
			{
				// A clip that does not loop restores the state name held before the first clip of
				// an uninterrupted chain began, instead of following controller transitions as
				// Unity does.
				playing = null;
				state = previousState;
				time = 0f;
			}
		}
	}

	public static partial class Engine
	{
		internal static void Cross(GameObject pTarget, string pMover, string pVolumeTag, string pMessage)
		{
			Transform t = pTarget.transform.Find(pMover);
			GameObject volume = SceneObjects().FirstOrDefault(o => o.tag == pVolumeTag && o.activeInHierarchy);
			if (t != null && volume != null) SendTrigger(t.gameObject, t.GetComponent<Collider>(), volume, volume.GetComponent<Collider>(), pMessage);
		}
	}
}
