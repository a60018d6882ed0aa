// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent, UnityEvent<T0>): the persistent calls a
// scene or prefab file holds (a target object and its method, maybe an argument; Instantiate points them at the clone's
// copies of the target and of an object argument) and the runtime listener list, which Invoke calls in that order.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		private List<(Delegate call, object[] arguments)> persistent = new List<(Delegate, object[])>();
		private readonly List<Delegate> listeners = new List<Delegate>();

		internal void Add(Delegate call) { if (call != null) listeners.Add(call); }

		internal void Remove(Delegate call) { listeners.RemoveAll(d => d.Equals(call)); }

		// Host side (what Unity's editor stores for an entry of the event's list): call is a method of a scene or prefab
		// object; it gets the arguments given here, or else the event's own argument where it takes one.
		public void AddPersistentListener(Delegate call, params object[] arguments)
		{
			if (!(call?.Target is Object)) throw new ArgumentException("a persistent call needs a method of an engine object");
			persistent.Add((call, arguments.Length > 0 ? arguments : null));
		}

		// The persistent calls of live targets, then the listeners as they were when the Invoke began (added or removed
		// while invoking: from the next Invoke, as in Unity).
		internal void Invoke(object argument, Action<Delegate> listener)
		{
			var snapshot = listeners.ToArray();
			foreach (var (call, arguments) in persistent.ToArray())
			{
				if (!Object.IsAlive((Object)call.Target)) continue;
				try { call.DynamicInvoke(arguments ?? (call.Method.GetParameters().Length == 0 ? null : new[] { argument })); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
			foreach (var d in snapshot) listener(d);
		}

		// Instantiate's copy: the persistent calls, each on the object that stands for its target (and an object argument)
		// in the clone.
		internal UnityEventBase ClonePersistent(Func<Object, Object> remap)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			copy.persistent = persistent.ConvertAll(p => (Delegate.CreateDelegate(p.call.GetType(), remap((Object)p.call.Target), p.call.Method),
				p.arguments == null ? null : Array.ConvertAll(p.arguments, a => a is Object o ? remap(o) : a)));
			return copy;
		}

		public void RemoveAllListeners() { listeners.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }

		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke() { Invoke(null, d => ((UnityAction)d)()); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }

		public void Invoke(T0 arg0) { Invoke(arg0, d => ((UnityAction<T0>)d)(arg0)); }
	}
}
