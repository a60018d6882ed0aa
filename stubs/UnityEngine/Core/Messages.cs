// Stand-in engine part (not a Unity type): finds Unity's message methods (Awake, Start, Update...) on scripts by name,
// any access modifier, and calls them; an exception is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		internal const string AwakeName = "Awake", OnEnableName = "OnEnable", StartName = "Start", UpdateName = "Update",
			LateUpdateName = "LateUpdate", FixedUpdateName = "FixedUpdate", OnDisableName = "OnDisable", OnDestroyName = "OnDestroy";

		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

		// The most derived instance method of that name taking argCount parameters, up to MonoBehaviour.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (s_Cache.TryGetValue(key, out var found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (var m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition) { found = m; break; }
				if (found != null) break;
			}
			s_Cache[key] = found;
			return found;
		}

		internal static bool Has(MonoBehaviour target, string name) { return FindMethod(target.GetType(), name, 0) != null; }

		// Calls the message if the script has it; an IEnumerator result (IEnumerator Start) runs as a coroutine.
		internal static void Send(MonoBehaviour target, string name, params object[] args)
		{
			var m = FindMethod(target.GetType(), name, args.Length);
			if (m == null) return;
			object result;
			try
			{
				result = m.Invoke(target, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return;
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
				return;
			}
			if (result is IEnumerator routine && Object.IsAlive(target)) Coroutines.Start(target, routine, name);
		}
	}
}
