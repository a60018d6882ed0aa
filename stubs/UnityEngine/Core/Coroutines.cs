// Stand-in engine part (not a Unity type): runs coroutines as Unity does. The engine calls MoveNext on the game's IEnumerator
// itself (Current stays the last value yielded); a yielded value says when it goes on: null or any other value next frame,
// WaitForSeconds (game time), WaitForEndOfFrame (after LateUpdate), a Coroutine or nested IEnumerator when it has finished,
// CustomYieldInstruction (WWW, WaitUntil) when keepWaiting is false, AsyncOperation when isDone.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Coroutines
	{
		private static readonly List<Coroutine> s_All = new List<Coroutine>();
		private static readonly object NextFrame = new object();
		private static readonly object Seconds = new object();

		internal static void Clear() { s_All.Clear(); }

		internal static void Compact() { s_All.RemoveAll(c => c.m_Finished); }

		// Runs the first step at once, as Unity does; null when the object is inactive (Unity refuses then too).
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("StartCoroutine: routine is null");
			if (!Object.IsAlive(owner)) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_All.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (var co in s_All.ToArray())
				if (!co.m_Finished && ReferenceEquals(co.m_Owner, owner) && which(co)) Kill(co);
		}

		private static void Kill(Coroutine co)
		{
			co.m_Finished = true;
			if (co.m_Child != null && !co.m_Child.m_Finished) Kill(co.m_Child);
		}

		// endOfFrame: the pass after LateUpdate, for WaitForEndOfFrame only.
		internal static void Run(bool endOfFrame)
		{
			foreach (var co in s_All.ToArray())
			{
				if (co.m_Finished) continue;
				if (!Object.IsAlive(co.m_Owner) || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Finished = true; continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
		}

		private static bool Ready(Coroutine co, bool endOfFrame)
		{
			var w = co.m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame && EngineHost.FrameCount >= co.m_WaitFrame;
			if (endOfFrame) return false;
			if (w == null) return true;
			if (w == NextFrame) return EngineHost.FrameCount >= co.m_WaitFrame;
			if (w == Seconds) return Time.time >= co.m_WaitUntil && EngineHost.FrameCount >= co.m_WaitFrame;
			if (w is Coroutine other) return other.m_Finished;
			if (w is CustomYieldInstruction custom) return !Safe(() => custom.keepWaiting);
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		private static bool Safe(Func<bool> f)
		{
			try { return f(); }
			catch (Exception e) { Debug.LogException(e); return false; }
		}

		// Advances the routine until it yields something that is not already satisfied.
		private static void Step(Coroutine co)
		{
			while (!co.m_Finished)
			{
				co.m_Wait = null;
				bool more;
				try
				{
					more = co.m_Routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (co.m_Finished) return;
				if (!more) { Finish(co); return; }
				if (!Wait(co, co.m_Routine.Current)) return;
			}
		}

		// Sets what co waits for; true when it may go on at once.
		private static bool Wait(Coroutine co, object y)
		{
			int thisFrame = EngineHost.FrameCount;
			switch (y)
			{
				case WaitForSeconds s:
					co.m_Wait = Seconds;
					co.m_WaitUntil = Time.time + s.m_Seconds;
					co.m_WaitFrame = thisFrame + 1;
					return false;
				case WaitForEndOfFrame _:
					co.m_Wait = y;
					co.m_WaitFrame = EngineHost.InEndOfFrame ? thisFrame + 1 : thisFrame;
					return false;
				case Coroutine other:
					if (other.m_Finished) return true;
					co.m_Wait = other;
					return false;
				case CustomYieldInstruction custom:
					if (!Safe(() => custom.keepWaiting)) { co.m_Wait = NextFrame; co.m_WaitFrame = thisFrame + 1; return false; }
					co.m_Wait = custom;
					return false;
				case IEnumerator nested:
					var child = new Coroutine { m_Owner = co.m_Owner, m_Routine = nested };
					co.m_Child = child;
					s_All.Add(child);
					Step(child);
					if (child.m_Finished) return true;
					co.m_Wait = child;
					return false;
				case AsyncOperation op:
					if (op.isDone) { co.m_Wait = NextFrame; co.m_WaitFrame = thisFrame + 1; return false; }
					co.m_Wait = op;
					return false;
				default:
					co.m_Wait = NextFrame;
					co.m_WaitFrame = thisFrame + 1;
					return false;
			}
		}

		// A coroutine waiting for this one goes on at once (same frame), as in Unity.
		private static void Finish(Coroutine co)
		{
			co.m_Finished = true;
			foreach (var waiter in s_All.ToArray())
				if (!waiter.m_Finished && ReferenceEquals(waiter.m_Wait, co)
					&& Object.IsAlive(waiter.m_Owner) && waiter.m_Owner.gameObject.activeInHierarchy)
				{
					if (waiter.m_Child == co) waiter.m_Child = null;
					Step(waiter);
				}
		}
	}
}
