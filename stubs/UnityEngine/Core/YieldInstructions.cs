// Stand-in for Unity's yield instructions (YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, WaitUntil):
// what a coroutine yields to say when it continues; the engine's coroutine runner reads them.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	// A running coroutine; the engine advances m_Routine itself, so the game's IEnumerator keeps its last yielded Current.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Finished;
		internal Coroutine m_Child;        // the nested IEnumerator it waits for
		internal object m_Wait;            // what it waits for (null: ready)
		internal double m_WaitUntil;       // game time (WaitForSeconds) or real time (WaitForSecondsRealtime)
		internal int m_WaitFrame;          // first frame it may continue in

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A yield instruction that keeps the coroutine waiting while keepWaiting is true.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }

		public override bool keepWaiting { get { return !m_Predicate(); } }
	}
}
