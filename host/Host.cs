// The Unity player's part: scenes, frame loop, touches and keys, and a text view of the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

/// <summary>
/// Drives the engine one fixed step at a time. Every input method ends by stepping, so its effect
/// is visible on return.
/// </summary>
public class GameHost
{
	Vector3 touchPosition;
	bool touching;
	int touchFrames;

	public GameHost(string pSaveFolder = null)
	{
		// Reset comes before registration so each host starts from empty engine state.
		Engine.Reset();
		if (pSaveFolder != null)
		{
			Engine.saveFolder = pSaveFolder;
		}
		Scenes.Register();
	}

	public void Boot()
	{
		Engine.LoadScene("Boot");
		Engine.Step();
		GlobalReference.game.Load("Play");
		// Steps at least 0.5 s, then until no LOADING dialog remains, giving up after 10 s. A
		// further 1.5 s follows.
		for (float t = 0; t < 10f && (t < 0.5f || GlobalReference.dialogs.GetActiveFromName("LOADING") != null); t += Engine.fixedStep)
		{
			Step();
		}
		Wait(1.5f);
	}

	public void Step()
	{
		if (touching)
		{
			// The first step of a hold reports Began and later steps report Stationary.
			Engine.SetTouches(MakeTouch(touchFrames == 0 ? TouchPhase.Began : TouchPhase.Stationary));
			touchFrames++;
		}
		Engine.Step();
	}

	public void Wait(float pSeconds)
	{
		// The tolerance stops floating-point drift from adding one extra step when t lands just
		// under pSeconds.
		for (float t = 0; t < pSeconds - 0.0001f; t += Engine.fixedStep)
		{
			Step();
		}
	}

	public GameObject Find(string pNameOrPath)
	{
		// "name#n" picks the n-th active match in scene order. Without it, the last active match
		// is used, falling back to the last match of any state.
		string[] parts = pNameOrPath.Split('#');
		List<GameObject> all = Engine.SceneObjects().Where(o => o.name == parts[0] || Path(o) == parts[0] || Path(o).EndsWith("/" + parts[0])).ToList();
		GameObject go = parts.Length > 1 ? all.Where(o => o.activeInHierarchy).ElementAtOrDefault(int.Parse(parts[1])) : all.LastOrDefault(o => o.activeInHierarchy) ?? all.LastOrDefault();
		if (go == null)
		{
			throw new ArgumentException("no object " + pNameOrPath);
		}
		return go;
	}

	public void Tap(string pNameOrPath)
	{
		Press(pNameOrPath);
		Step();
		Release();
	}

	public void Press(string pNameOrPath)
	{
		Engine.pointerTarget = Find(pNameOrPath);
		// The engine hits pointerTarget directly, so the touch only needs to land at the screen
		// centre.
		Press(new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0));
	}

	public void Press(Vector3 pScreen)
	{
		touchPosition = pScreen;
		touching = true;
		touchFrames = 0;
		Step();
	}

	public void Move(Vector3 pScreen)
	{
		touchPosition = pScreen;
		Engine.SetTouches(MakeTouch(TouchPhase.Moved));
		// Calls Engine.Step directly so the Moved touch isn't replaced by a Stationary one from
		// Step.
		Engine.Step();
	}

	public void Release()
	{
		touching = false;
		Engine.SetTouches(MakeTouch(TouchPhase.Ended));
		// One frame reports Ended. Then the touches and target are cleared and one more frame runs
		// with no touch.
		Engine.Step();
		Engine.SetTouches();
		Engine.pointerTarget = null;
		Engine.Step();
	}

	public void Swipe(Vector3 pFrom, Vector3 pTo, float pSeconds = 0.1f)
	{
		Press(pFrom);
		// At least one move. For example, 0.1 s at a 0.02 s step gives 5 moves, the last landing
		// exactly on pTo.
		int n = Mathf.Max(1, Mathf.RoundToInt(pSeconds / Engine.fixedStep));
		for (int i = 1; i <= n; i++)
		{
			Move(Vector3.Lerp(pFrom, pTo, i / (float)n));
		}
		touching = false;
		Release();
	}

	public void Key(KeyCode pKey, bool pDown)
	{
		Engine.SetKey(pKey, pDown);
		Step();
	}

	public void Type(string pText)
	{
		Engine.SetInputString(pText);
		Step();
	}

	public void Trigger(string pA, string pB)
	{
		GameObject a = Find(pA), b = Find(pB);
		Engine.SendTrigger(a, a.GetComponentInChildren<Collider>(), b, b.GetComponentInChildren<Collider>(), "OnTriggerEnter");
		Step();
	}

	public void AnimationEvent(string pObject, string pFunction)
	{
		Find(pObject).SendMessage(pFunction, SendMessageOptions.DontRequireReceiver);
		Step();
	}

	public void Event(string pName, string pParameter)
	{
		new EventObjectData { name = pName, parameter = pParameter }.Call();
		Step();
	}

	public void Pause(bool pPaused)
	{
		// Pausing loses focus and then pauses. Resuming unpauses and then regains focus. Focus
		// always carries the opposite flag.
		string[] order = pPaused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" };
		foreach (string m in order)
		{
			Engine.SendToAll(m, m == "OnApplicationPause" ? pPaused : !pPaused);
		}
		Step();
	}

	public void Quit()
	{
		Engine.SendToAll("OnApplicationFocus", false);
		Engine.SendToAll("OnApplicationPause", true);
		Engine.SendToAll("OnApplicationQuit", null);
	}

	Touch MakeTouch(TouchPhase pPhase)
	{
		Touch t = new Touch();
		t.fingerId = 0;
		t.position = touchPosition;
		t.phase = pPhase;
		t.tapCount = 1;
		return t;
	}

	static string Path(GameObject pGo)
	{
		// Strips "(Clone)" so instance paths compare equal to prefab names.
		string name = pGo.name.Replace("(Clone)", "");
		return pGo.transform.parent == null ? name : Path(pGo.transform.parent.gameObject) + "/" + name;
	}

	public static List<string> OpenDialogs()
	{
		List<string> names = new List<string>();
		foreach (DialogManager m in new DialogManager[] { GlobalReference.dialogs, PlayGlobal.dialogs })
		{
			if (m != null && m.dialogs != null)
			{
				names.AddRange(m.dialogs.Where(d => d != null).Select(d => d.name));
			}
		}
		return names;
	}

	public string Screen()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("dialogs: " + string.Join(" | ", OpenDialogs()));
		List<string> dimmed = Engine.SceneObjects().Select(g => g.GetComponent<Dialog>()).Where(d => d != null && d.GetComponent<Animation>() != null && d.GetComponent<Animation>().IsPlaying(d.animations.deactivate)).Select(d => d.name).ToList();
		if (dimmed.Count > 0)
		{
			s.AppendLine("dimmed: " + string.Join(" | ", dimmed));
		}
		if (PlayGlobal.level != null)
		{
			s.AppendLine("run: " + PlayGlobal.level.currentGameState + " " + PlayGlobal.level.distance.ToString("0", CultureInfo.InvariantCulture) + "M");
			ObstacleManager o = PlayGlobal.obstacleManager;
			LevelDifficulties.Level level = o.levels.levels[o.levelIndex];
			// "(Clone)" shows as "~". The identity hash modulo 1000 tells instances of the same
			// prefab apart in the listing.
			IEnumerable<string> fish = Engine.SceneObjects().Where(g => g.activeInHierarchy && (g.GetComponent<Fish>() != null || g.GetComponent<UnderwaterFish>() != null)).Select(g => g.name.Replace("(Clone)", "~") + RuntimeHelpers.GetHashCode(g) % 1000 + (PlayGlobal.characterManager.attachedFish.Contains(g.GetComponent<Fish>()) ? " attached" : ""));
			s.AppendLine("fish: " + level.name + " | " + level.tiers[o.tierIndex].difficulties[o.difficultyIndex].name + ": " + string.Join(", ", fish));
		}
		if (GlobalReference.audio != null)
		{
			s.AppendLine("playing: " + string.Join(", ", GlobalReference.audio.channels.SelectMany(c => c.players.Select(p => p.GetComponent<AudioSource>()).Where(a => a.isPlaying).Select(a => c.name + " " + a.clip.name))));
		}
		List<(string parent, string name)> buttons = new List<(string, string)>();
		List<DialogBlocker> blockers = Engine.SceneObjects().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<DialogBlocker>()).Where(b => b != null).ToList();
		foreach (GameObject go in Engine.SceneObjects().Where(o => o.activeInHierarchy))
		{
			foreach (Component c in go.GetComponents<Component>())
			{
				string text = c is TMPro.TMP_Text ? ((TMPro.TMP_Text)c).text : c is tk2dTextMesh ? ((tk2dTextMesh)c).text : null;
				if (!string.IsNullOrEmpty(text))
				{
					s.AppendLine("text " + Path(go) + ": " + text.Replace("\n", " "));
				}
				if (c is tk2dBaseSprite && ((tk2dBaseSprite)c).color != Color.white)
				{
					s.AppendLine("colour " + Path(go) + ": " + ((tk2dBaseSprite)c).color);
				}
				if (c is InputColliderTouchButton && ((Behaviour)c).enabled)
				{
					// Enabled buttons are listed under their parent's path.
					buttons.Add((Path(go.transform.parent.gameObject), go.name + (Covered(go, blockers) ? " (covered)" : "")));
				}
			}
		}
		foreach (var g in buttons.GroupBy(b => b.parent))
		{
			s.AppendLine("buttons " + g.Key + ": " + string.Join(", ", g.Select(b => b.name)));
		}
		return s.ToString();
	}

	static bool Covered(GameObject pButton, List<DialogBlocker> pBlockers)
	{
		Camera buttonCamera = UnityHelper.FindCameraUpTree(pButton) ?? Camera.main;
		return pBlockers.Any(b =>
		{
			Camera blockerCamera = UnityHelper.FindCameraUpTree(b.gameObject);
			// A blocker covers the button if its camera draws later (higher depth), or if it
			// shares the button's camera and sits at lower z.
			return blockerCamera.depth > buttonCamera.depth || (blockerCamera == buttonCamera && b.transform.position.z < pButton.transform.position.z);
		});
	}

	public string Execute(string pLine)
	{
		string line = pLine.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
		{
			return null;
		}
		// Splits on any whitespace. rest is the line after the command word, with its own spacing
		// kept.
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(words[0].Length).Trim();
		switch (words[0].ToLowerInvariant())
		{
			case "boot": Boot(); break;
			case "tap": Tap(rest); break;
			// Two numbers mean screen coordinates. Anything else is an object name or path.
			case "press": if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) Press(new Vector3(x, F(words[2]), 0)); else Press(rest); break;
			case "move": Move(new Vector3(F(words[1]), F(words[2]), 0)); break;
			case "release": Release(); break;
			// The key goes down unless a third word other than "down" is given.
			case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words.Length < 3 || words[2] == "down"); break;
			case "swipe": Swipe(new Vector3(F(words[1]), F(words[2]), 0), new Vector3(F(words[3]), F(words[4]), 0), words.Length > 5 ? F(words[5]) : 0.1f); break;
			case "wait": Wait(F(words[1])); break;
			// Unescape turns sequences such as \n in the script into real characters.
			case "type": Type(System.Text.RegularExpressions.Regex.Unescape(rest)); break;
			case "trigger": Trigger(words[1], words[2]); break;
			case "anim": AnimationEvent(words[1], words[2]); break;
			// The parameter is everything after the event name.
			case "event": Event(words[1], rest.Substring(words[1].Length).Trim()); break;
			// Pauses unless the word "off" follows.
			case "pause": Pause(words.Length < 2 || words[1] != "off"); break;
			case "screen": return Screen();
			default: throw new ArgumentException("unknown command: " + words[0]);
		}
		return null;
	}

	static float F(string pValue)
	{
		return float.Parse(pValue, CultureInfo.InvariantCulture);
	}
}
