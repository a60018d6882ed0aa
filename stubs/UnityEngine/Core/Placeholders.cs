// Stand-in engine part (not a Unity type): what a scene would have wired up. A game script made by a scene, Resources.Load or
// AddComponent gets, for each null serialized field (public or [SerializeField]) of GameObject or component type, a blank child
// object named after the field (carrying that component, itself filled up to a few levels); arrays and lists of them: empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		private const int MaxDepth = 3;
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Fill(Component c, int depth)
		{
			if (!(c is MonoBehaviour)) return;
			// Only the game's own fields: engine base classes (UI components) keep their own state.
			for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					try
					{
						FillField(c, f, depth);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
		}

		private static bool Placeable(Type t)
		{
			if (t == typeof(GameObject)) return true;
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && !t.ContainsGenericParameters;
		}

		private static void FillField(Component owner, FieldInfo f, int depth)
		{
			var ft = f.FieldType;
			var value = f.GetValue(owner);
			if (ft.IsArray)
			{
				if (value == null && Placeable(ft.GetElementType())) f.SetValue(owner, Array.CreateInstance(ft.GetElementType(), 0));
				return;
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (value == null && Placeable(ft.GetGenericArguments()[0])) f.SetValue(owner, Activator.CreateInstance(ft));
				return;
			}
			if (!Placeable(ft) || Object.IsAlive(value as Object)) return;
			var child = new GameObject(f.Name, owner.transform, false);
			if (ft == typeof(GameObject)) { f.SetValue(owner, child); return; }
			if (typeof(Transform).IsAssignableFrom(ft)) { f.SetValue(owner, child.transform); return; }
			f.SetValue(owner, Lifecycle.AddComponent(child, ft, depth + 1, depth + 1 < MaxDepth));
		}
	}
}
