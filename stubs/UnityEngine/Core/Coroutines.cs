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
		}

		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<InvokeItem> invokes = new List<InvokeItem>();

		internal static Coroutine StartCoroutine(MonoBehaviour pOwner, string pMethod)
		{
			MethodInfo m = FindMethod(pOwner.GetType(), pMethod, false);
			if (m == null || m.GetParameters().Length > 0 || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Console.WriteLine("Coroutine '" + pMethod + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(pOwner, null); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
			return StartCoroutine(pOwner, routine);
		}

		internal static Coroutine StartCoroutine(Behaviour pOwner, IEnumerator pRoutine)
		{
			if (pRoutine == null) throw new NullReferenceException("routine is null");
			if (pOwner.destroyed || !pOwner.gameObjectField.activeInHierarchy || pOwner.gameObjectField.prefab)
			{
				Console.WriteLine("Coroutine couldn't be started because the the game object '" + pOwner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = pOwner, routine = pRoutine };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopCoroutines(Behaviour pOwner)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)pOwner) c.done = true;
		}

		private static void Resume(Coroutine pCoroutine)
		{
			bool more;
			try { more = pCoroutine.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more || pCoroutine.done)
			{
				pCoroutine.done = true;
				foreach (Coroutine p in coroutines.ToArray()) if (p.child == pCoroutine && !p.done) Resume(p);
				return;
			}
			object yielded = pCoroutine.routine.Current;
			pCoroutine.wait = yielded;
			pCoroutine.frame = frameCount;
			pCoroutine.child = yielded as Coroutine;
			pCoroutine.endOfFrame = yielded is WaitForEndOfFrame;
			if (yielded is WaitForSeconds) pCoroutine.until = time + ((WaitForSeconds)yielded).seconds;
			else if (yielded is IEnumerator && !(yielded is CustomYieldInstruction) && pCoroutine.owner is MonoBehaviour)
				pCoroutine.child = StartCoroutine((MonoBehaviour)pCoroutine.owner, (IEnumerator)yielded);
		}

		private static bool Ready(Coroutine pCoroutine)
		{
			if (pCoroutine.endOfFrame || pCoroutine.frame >= frameCount) return false;
			object yielded = pCoroutine.wait;
			if (pCoroutine.child != null) return pCoroutine.child.done;
			if (yielded is WaitForSeconds) return time + EPSILON >= pCoroutine.until;
			if (yielded is CustomYieldInstruction) return !((CustomYieldInstruction)yielded).keepWaiting;
			if (yielded is AsyncOperation) return ((AsyncOperation)yielded).isDone;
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

		internal static void AddInvoke(Behaviour pOwner, string pMethod, float pTime)
		{
			invokes.Add(new InvokeItem { owner = pOwner, method = pMethod, time = time + pTime });
		}

		private static void RunInvokes()
		{
			foreach (InvokeItem i in invokes.ToArray())
			{
				if (i.time > time + EPSILON) continue;
				invokes.Remove(i);
				if (!i.owner.destroyed && !Call(i.owner, i.method, null, false))
					Console.WriteLine("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}
	}
}
