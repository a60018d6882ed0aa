// Stand-in engine part (not a Unity type): MonoBehaviour.Invoke/InvokeRepeating timers on game time, run each frame after Update.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Invokes
	{
		private sealed class Timer
		{
			public MonoBehaviour Owner;
			public string Method;
			public double At;
			public float Repeat;
			public bool Cancelled;
		}

		private static readonly List<Timer> s_Timers = new List<Timer>();

		internal static void Clear() { s_Timers.Clear(); }

		internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
		{
			if (Messages.FindMethod(owner.GetType(), method, 0) == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			s_Timers.Add(new Timer { Owner = owner, Method = method, At = Time.time + time, Repeat = repeat });
		}

		internal static void Cancel(MonoBehaviour owner, string method)
		{
			foreach (var t in s_Timers)
				if (ReferenceEquals(t.Owner, owner) && (method == null || t.Method == method)) t.Cancelled = true;
			s_Timers.RemoveAll(t => t.Cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (var t in s_Timers)
				if (!t.Cancelled && ReferenceEquals(t.Owner, owner) && (method == null || t.Method == method)) return true;
			return false;
		}

		internal static void Run()
		{
			foreach (var t in s_Timers.ToArray())
			{
				if (t.Cancelled) continue;
				if (!Object.IsAlive(t.Owner)) { t.Cancelled = true; continue; }
				if (Time.time < t.At) continue;
				// A repeat rate of 0 or less makes InvokeRepeating run only once here, while Unity
				// rejects a repeat rate that is not above zero.
				if (t.Repeat > 0f) t.At += t.Repeat;
				else t.Cancelled = true;
				Messages.Send(t.Owner, t.Method);
			}
			s_Timers.RemoveAll(t => t.Cancelled);
		}
	}
}
