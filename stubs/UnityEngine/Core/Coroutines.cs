// Stand-in for the Unity engine (UnityEngine): coroutines, yield instructions and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal Behaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal object wait;
		internal Coroutine child;
		internal double until;
		internal int frame;
		internal bool endOfFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float pSeconds) { seconds = pSeconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public static partial class Engine
	{
		private sealed class InvokeItem
		{
			public Behaviour owner;
			public string method;
			public double time;
			public float repeat;
			public bool cancelled;
		}

		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<InvokeItem> invokes = new List<InvokeItem>();

		internal static Coroutine StartCoroutine(MonoBehaviour pOwner, string pMethod, object pValue, bool pHasValue)
		{
			MethodInfo m = FindMethod(pOwner.GetType(), pMethod, pHasValue);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Console.WriteLine("Coroutine '" + pMethod + "' couldn't be started!");
				return null;
			}
			ParameterInfo[] parameters = m.GetParameters();
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(pOwner, parameters.Length == 0 ? null : new[] { Convert(pValue, parameters[0].ParameterType) }); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
			return StartCoroutine(pOwner, routine, pMethod);
		}

		internal static Coroutine StartCoroutine(Behaviour pOwner, IEnumerator pRoutine, string pMethod)
		{
			if (pRoutine == null) throw new NullReferenceException("routine is null");
			if (pOwner.destroyed || !pOwner.gameObjectField.activeInHierarchy || pOwner.gameObjectField.prefab)
			{
				Console.WriteLine("Coroutine couldn't be started because the the game object '" + pOwner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = pOwner, routine = pRoutine, method = pMethod };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopCoroutines(Behaviour pOwner, IEnumerator pRoutine, Coroutine pCoroutine, string pMethod)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)pOwner && (pRoutine == null || c.routine == pRoutine) && (pCoroutine == null || c == pCoroutine) && (pMethod == null || c.method == pMethod))
					c.done = true;
		}

		private static void Resume(Coroutine pCoroutine)
		{
			bool more;
			try { more = pCoroutine.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more || pCoroutine.done)
			{
				pCoroutine.done = true;
				return;
			}
			object y = pCoroutine.routine.Current;
			pCoroutine.wait = y;
			pCoroutine.frame = frameCount;
			pCoroutine.child = y as Coroutine;
			pCoroutine.endOfFrame = y is WaitForEndOfFrame;
			if (y is WaitForSeconds) pCoroutine.until = time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator && !(y is CustomYieldInstruction) && pCoroutine.owner is MonoBehaviour)
				pCoroutine.child = StartCoroutine((MonoBehaviour)pCoroutine.owner, (IEnumerator)y, null);
		}

		private static bool Ready(Coroutine pCoroutine)
		{
			if (pCoroutine.endOfFrame || pCoroutine.frame >= frameCount) return false;
			object y = pCoroutine.wait;
			if (pCoroutine.child != null) return pCoroutine.child.done;
			if (y is WaitForSeconds) return time + EPSILON >= pCoroutine.until;
			if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			return true;
		}

		private static void ResumeCoroutines(bool pEndOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; continue; }
				if (pEndOfFrame ? c.endOfFrame : Ready(c))
				{
					c.endOfFrame = false;
					Resume(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void AddInvoke(Behaviour pOwner, string pMethod, float pTime, float pRepeat)
		{
			invokes.Add(new InvokeItem { owner = pOwner, method = pMethod, time = time + pTime, repeat = pRepeat });
		}

		internal static void CancelInvoke(Behaviour pOwner, string pMethod)
		{
			foreach (InvokeItem i in invokes) if (i.owner == (object)pOwner && (pMethod == null || i.method == pMethod)) i.cancelled = true;
			invokes.RemoveAll(i => i.cancelled);
		}

		internal static bool IsInvoking(Behaviour pOwner, string pMethod)
		{
			foreach (InvokeItem i in invokes) if (!i.cancelled && i.owner == (object)pOwner && (pMethod == null || i.method == pMethod)) return true;
			return false;
		}

		private static void RunInvokes()
		{
			foreach (InvokeItem i in invokes.ToArray())
			{
				if (i.cancelled || i.time > time + EPSILON) continue;
				if (i.owner.destroyed) { i.cancelled = true; continue; }
				if (i.repeat >= 0f) i.time += Math.Max(i.repeat, fixedStep);
				else i.cancelled = true;
				if (!Call(i.owner, i.method, null, false))
					Console.WriteLine("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
			invokes.RemoveAll(i => i.cancelled);
		}
	}
}
