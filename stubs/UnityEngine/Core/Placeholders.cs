// Stand-in engine part (not a Unity type): what a scene would have wired up. A game script made by a scene, Resources.Load or
// AddComponent gets, for each null serialized field (public or [SerializeField]) of GameObject or component type, a blank child
// object named after the field (carrying that component, itself filled up to a few levels); arrays and lists: empty; fields of
// [Serializable] plain classes (and UnityEvents) get a new instance with its own fields filled the same way, as Unity's loader does.
// Scene wiring guessed from names: a field named "...Prefab" gets a prefab (outside the scenes) carrying the game's script of that
// name; a component field whose type sits on an ancestor links to it; a script that holds an Animator field gets an Animator.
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

		private static bool PlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& !t.ContainsGenericParameters && t.IsSerializable && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		// Unity's loader also creates the nested [Serializable] members of a plain serialized object (up to a depth limit).
		private static void FillPlain(object target, int depth)
		{
			if (depth > 6) return;
			foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
				var ft = f.FieldType;
				if (f.GetValue(target) != null) continue;
				if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
				else if (ft != target.GetType() && PlainSerializable(ft))
				{
					var created = Activator.CreateInstance(ft, true);
					FillPlain(created, depth + 1);
					f.SetValue(target, created);
				}
			}
		}

		private static void FillField(Component owner, FieldInfo f, int depth)
		{
			var ft = f.FieldType;
			var value = f.GetValue(owner);
			if (ft.IsArray)
			{
				if (value == null && ft.GetArrayRank() == 1) f.SetValue(owner, Array.CreateInstance(ft.GetElementType(), 0));
				return;
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (value == null) f.SetValue(owner, Activator.CreateInstance(ft));
				return;
			}
			if (value == null && PlainSerializable(ft))
			{
				var created = Activator.CreateInstance(ft, true);
				FillPlain(created, depth + 1);
				f.SetValue(owner, created);
				return;
			}
			if (!Placeable(ft) || Object.IsAlive(value as Object)) return;
			if (IsPrefabName(f.Name))
			{
				// A prefab reference: an asset outside the scenes, carrying the game's script it is named after.
				var script = Resources.ScriptType(PrefabScriptName(f.Name, ft));
				var prefab = new GameObject(f.Name, null, true);
				if (script != null) Lifecycle.AddComponent(prefab, script, depth + 1, depth + 1 < MaxDepth);
				if (ft == typeof(GameObject)) { f.SetValue(owner, prefab); return; }
				if (typeof(Transform).IsAssignableFrom(ft)) { f.SetValue(owner, prefab.transform); return; }
				f.SetValue(owner, prefab.GetComponent(ft) ?? Lifecycle.AddComponent(prefab, ft, depth + 1, depth + 1 < MaxDepth));
				return;
			}
			if (ft != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(ft))
			{
				// A link back to an owner that the scene holds above this object.
				for (var t = owner.transform.parent; t != null; t = t.parent)
				{
					var found = t.gameObject.GetComponent(ft);
					if (found != null) { f.SetValue(owner, found); return; }
				}
			}
			var child = new GameObject(f.Name, owner.transform, false);
			if (ft == typeof(GameObject)) { f.SetValue(owner, child); return; }
			if (typeof(Transform).IsAssignableFrom(ft)) { f.SetValue(owner, child.transform); return; }
			f.SetValue(owner, Lifecycle.AddComponent(child, ft, depth + 1, depth + 1 < MaxDepth));
		}

		private static bool IsPrefabName(string name)
		{
			return name.EndsWith("Prefab", StringComparison.OrdinalIgnoreCase) || name.StartsWith("prefab", StringComparison.OrdinalIgnoreCase);
		}

		// "loginBonusWindowPrefab" -> "LoginBonusWindow"; a component-typed field names its own type.
		private static string PrefabScriptName(string name, Type ft)
		{
			if (ft != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(ft)) return ft.Name;
			string stem = name.EndsWith("Prefab", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 6) : name.Substring(6);
			stem = stem.Trim('_');
			return stem.Length == 0 ? stem : char.ToUpperInvariant(stem[0]) + stem.Substring(1);
		}

		// A scene object whose script drives an Animator has one beside it.
		internal static void AddAnimatorIfUsed(GameObject go, Type script)
		{
			if (go.GetComponent<Animator>() != null) return;
			for (var t = script; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
					if (f.FieldType == typeof(Animator)) { go.AddComponent<Animator>(); return; }
		}
	}
}
