// Stand-in engine part (not a Unity type): what a scene would have wired up. A game script made by a scene, Resources.Load or
// AddComponent gets, for each null serialized field (public or [SerializeField]) of GameObject or component type, a blank child
// object named after the field (carrying that component, itself filled up to a few levels); arrays of them or of [Serializable]
// plain classes: a few blank ones (ArrayLength), other arrays and lists: empty; fields of
// [Serializable] plain classes (and UnityEvents) get a new instance with its own fields filled the same way, as Unity's loader does.
// Scene wiring guessed from names: a field named "...Prefab" gets a prefab (outside the scenes) carrying the game's script of that
// name; a component field (not a UI one) whose type sits on an ancestor links to it, a GameObject field to a root of the scene of its name; a script
// that holds an Animator field gets an Animator; buttons, texts and images get what Unity's UI menu gives them (DefaultUi).
// All these objects are blank (GameObject.m_Blank): a component the game asks them for is added then.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		private const int MaxDepth = 4;
		private const int MaxPrefabNesting = 3;
		[ThreadStatic] private static int s_PrefabNesting;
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
				if (ft == typeof(string)) f.SetValue(target, "");
				else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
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
			if (ft == typeof(string))
			{
				if (value == null) f.SetValue(owner, "");   // Unity serializes a string as "" at least
				return;
			}
			if (ft.IsArray)
			{
				if ((value == null || ((Array)value).Length == 0) && ft.GetArrayRank() == 1)
					f.SetValue(owner, BlankArray(owner, f.Name, ft.GetElementType(), depth));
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
			if (depth >= MaxDepth) return;
			if (IsPrefabName(f.Name))
			{
				// A prefab reference: an asset outside the scenes, carrying the game's script it is named after.
				// A prefab is an asset of its own, wired in full: its depth starts again (prefabs within prefabs, a few deep).
				int prefabDepth = s_PrefabNesting < MaxPrefabNesting ? 0 : depth + 1;
				s_PrefabNesting++;
				try
				{
					var script = Resources.ScriptType(PrefabScriptName(f.Name, ft));
					var prefab = new GameObject(f.Name, null, true) { m_Blank = true, m_BlankDepth = prefabDepth };
					if (script != null) Lifecycle.AddComponent(prefab, script, prefabDepth, true);
					object made = ft == typeof(GameObject) ? prefab : typeof(Transform).IsAssignableFrom(ft) ? prefab.transform
						: prefab.Existing(ft) ?? Lifecycle.AddComponent(prefab, ft, prefabDepth, true);
					EngineHost.RaisePrefabMade(prefab);
					f.SetValue(owner, made);
				}
				finally
				{
					s_PrefabNesting--;
				}
				return;
			}
			if (ft == typeof(GameObject))
			{
				// A link to another root object of the scene being built, named like the field.
				foreach (var root in EngineHost.RootObjects())
					if (root.m_Scene == Scenes.ForNewObject && root != owner.transform.root.gameObject && string.Equals(root.name, f.Name, StringComparison.OrdinalIgnoreCase))
					{ f.SetValue(owner, root); return; }
			}
			if (ft != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(ft) && !typeof(EventSystems.UIBehaviour).IsAssignableFrom(ft))
			{
				// A link back to an owner that the scene holds above this object (a UI component is the object's own).
				for (var t = owner.transform.parent; t != null; t = t.parent)
				{
					var found = t.gameObject.Existing(ft);
					if (found != null) { f.SetValue(owner, found); return; }
				}
			}
			var child = new GameObject(f.Name, owner.transform, false) { m_Blank = true, m_BlankDepth = depth + 1 };
			if (ft == typeof(GameObject)) { DefaultUi(child, f.Name, null); f.SetValue(owner, child); return; }
			if (typeof(Transform).IsAssignableFrom(ft)) { f.SetValue(owner, child.transform); return; }
			var added = Lifecycle.AddComponent(child, ft, depth + 1, true);
			DefaultUi(child, f.Name, ft);
			f.SetValue(owner, added);
		}

		// What Unity's UI menu puts on a new control, guessed from the field's type or name: a button or toggle (or a
		// script named "...Button", made on one) has an Image and a "Text" label as its first child; an object named "...Text"/"...Label"
		// a Text, "...Image"/"...Icon" an Image.
		private static void DefaultUi(GameObject go, string name, Type ft)
		{
			bool button = ft == typeof(UI.Button) || ft == typeof(UI.Toggle)
				|| ((ft == null || !typeof(EventSystems.UIBehaviour).IsAssignableFrom(ft)) && (name.EndsWith("Button", StringComparison.OrdinalIgnoreCase) || name.EndsWith("Btn", StringComparison.OrdinalIgnoreCase)));
			if (button)
			{
				if (go.Existing(typeof(UI.Image)) == null) go.AddComponent<UI.Image>();
				if (ft == null && go.Existing(typeof(UI.Selectable)) == null) go.AddComponent<UI.Button>();
				var label = new GameObject("Text", go.transform, false) { m_Blank = true, m_BlankDepth = go.m_BlankDepth + 1 };
				label.AddComponent<UI.Text>();
				label.transform.SetAsFirstSibling();
			}
			else if (ft == null && (name.EndsWith("Text", StringComparison.OrdinalIgnoreCase) || name.EndsWith("Label", StringComparison.OrdinalIgnoreCase)))
				go.AddComponent<UI.Text>();
			else if (ft == null && (name.EndsWith("Image", StringComparison.OrdinalIgnoreCase) || name.EndsWith("Icon", StringComparison.OrdinalIgnoreCase)))
				go.AddComponent<UI.Image>();
		}

		// A scene's array of objects holds as many as its designer put in; unknown here, so a few blank ones (near the top only).
		private const int ArrayLength = 9;

		private static Array BlankArray(Component owner, string name, Type et, int depth)
		{
			if (depth >= 2 || !(Placeable(et) || PlainSerializable(et))) return Array.CreateInstance(et, 0);
			var array = Array.CreateInstance(et, ArrayLength);
			if (PlainSerializable(et))
			{
				for (int i = 0; i < ArrayLength; i++)
				{
					var entry = Activator.CreateInstance(et, true);
					FillPlain(entry, depth + 1);
					array.SetValue(entry, i);
				}
				return array;
			}
			for (int i = 0; i < ArrayLength; i++)
			{
				var child = new GameObject(name + i, owner.transform, false) { m_Blank = true, m_BlankDepth = depth + 1 };
				if (et == typeof(GameObject)) { DefaultUi(child, name, null); array.SetValue(child, i); }
				else if (typeof(Transform).IsAssignableFrom(et)) array.SetValue(child.transform, i);
				else { array.SetValue(Lifecycle.AddComponent(child, et, depth + 1, true), i); DefaultUi(child, name, et); }
			}
			return array;
		}

		private static bool IsPrefabName(string name)
		{
			return name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
		}

		// "loginBonusWindowPrefab" -> "LoginBonusWindow"; a component-typed field names its own type.
		private static string PrefabScriptName(string name, Type ft)
		{
			if (ft != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(ft)) return ft.Name;
			int at = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase);
			string stem = (at > 0 ? name.Substring(0, at) : name.Substring(6)).Trim('_');
			return stem.Length == 0 ? stem : char.ToUpperInvariant(stem[0]) + stem.Substring(1);
		}

		// A scene object whose script drives an Animator has one beside it.
		internal static void AddAnimatorIfUsed(GameObject go, Type script)
		{
			if (go.Existing(typeof(Animator)) != null) return;
			for (var t = script; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
					if (f.FieldType == typeof(Animator)) { go.AddComponent<Animator>(); return; }
		}
	}
}
