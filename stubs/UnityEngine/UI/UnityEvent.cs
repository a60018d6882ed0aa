// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent, UnityEvent<T0>): runtime listener lists that Invoke calls in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<Delegate> listeners = new List<Delegate>();

		internal void Add(Delegate call) { if (call != null) listeners.Add(call); }

		internal void Remove(Delegate call) { listeners.RemoveAll(d => d.Equals(call)); }

		// A snapshot, so listeners added or removed while invoking take effect from the next Invoke (as in Unity).
		internal Delegate[] Snapshot() { return listeners.ToArray(); }

		public void RemoveAllListeners() { listeners.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }

		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke()
		{
			foreach (var d in Snapshot()) ((UnityAction)d)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (var d in Snapshot()) ((UnityAction<T0>)d)(arg0);
		}
	}
}
