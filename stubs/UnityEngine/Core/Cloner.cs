// Stand-in engine part (not a Unity type): Object.Instantiate. A GameObject (or a component's object) is cloned with its whole
// tree; each component gets the values of its serialized fields (public or [SerializeField]; engine components: all fields),
// and references to objects inside the cloned tree point at their clones. Other objects (materials, textures) are copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly object Skip = new object();

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? place)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) return original.CloneAsset();

			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			Lifecycle.Suspend();
			GameObject root;
			try
			{
				root = CloneTree(srcGo, null, map);
				root.name = srcGo.name + "(Clone)";
				foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
					if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
				if (parent != null) root.transform.SetParent(parent, worldStays);
				if (place.HasValue)
				{
					root.transform.position = place.Value.pos;
					root.transform.rotation = place.Value.rot;
				}
				foreach (var go in root.Tree(true)) Lifecycle.RefreshObject(go);
			}
			finally
			{
				Lifecycle.Resume();
			}
			return map[original];
		}

		private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, parent, false);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.m_Blank = src.m_Blank;
			go.m_BlankDepth = src.m_BlankDepth;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			var st = (RectTransform)src.transform;
			var dt = (RectTransform)go.transform;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			dt.anchorMin = st.anchorMin;
			dt.anchorMax = st.anchorMax;
			dt.pivot = st.pivot;
			dt.sizeDelta = st.sizeDelta;
			map[st] = dt;
			foreach (var c in src.m_Components)
			{
				if (c is Transform || !Object.IsAlive(c)) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Lifecycle.Attach(go, copy);
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
				map[c] = copy;
			}
			foreach (var child in src.transform.m_Children.ToArray()) CloneTree(child.m_GameObject, dt, map);
			return go;
		}

		private static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngine(t);
				foreach (var f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					var v = CopyValue(f.GetValue(src), f.FieldType, map, 0);
					if (!ReferenceEquals(v, Skip)) f.SetValue(dst, v);
				}
			}
		}

		// Unity's serialization rules: engine objects by reference (remapped), lists and arrays copied, [Serializable] classes of
		// the game copied deeply, UnityEvents with their persistent calls (remapped); delegates, events' runtime listeners and
		// other classes are not serialized (the clone keeps its own).
		private static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the clone, whereas Unity's serializer gives a null field
			// of a [Serializable] game class a new empty instance.
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			// Any struct, marked [Serializable] or not, is copied whole with its private fields;
			// Unity serializes only its built-in structs and the serializable fields of
			// [Serializable] ones.
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Events.UnityEventBase ev) return ev.ClonePersistent(x => map.TryGetValue(x, out var c) ? c : x);
			// Nesting is cut off past depth 8 here; Unity's own serialization depth limit is 10
			// levels.
			if (v is Delegate || depth > 8) return Skip;
			if (v is Array arr)
			{
				var et = t.GetElementType();
				var copy = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					var e = CopyValue(arr.GetValue(i), et, map, depth + 1);
					copy.SetValue(ReferenceEquals(e, Skip) ? arr.GetValue(i) : e, i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = t.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)v)
				{
					var e = CopyValue(item, et, map, depth + 1);
					list.Add(ReferenceEquals(e, Skip) ? item : e);
				}
				return list;
			}
			if (t.Assembly == typeof(object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false)) return Skip;
			// The value's runtime type is rebuilt, so a subclass instance stays a subclass;
			// Unity's plain serialization stores it as the field's declared type.
			var obj = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (var f in bt.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
					if (!IsEngine(bt) && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					var e = CopyValue(f.GetValue(v), f.FieldType, map, depth + 1);
					if (!ReferenceEquals(e, Skip)) f.SetValue(obj, e);
				}
			return obj;
		}
	}
}
