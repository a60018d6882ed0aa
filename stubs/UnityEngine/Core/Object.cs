// Stand-in for Unity's Object: base of every engine object (name, id, Instantiate, Destroy, Find), where a destroyed object equals null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextId;
		private int m_InstanceId = ++s_NextId;
		private string m_Name;
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name ?? ""; }
			set { m_Name = value; }
		}

		public int GetInstanceID() { return m_InstanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

		public static implicit operator bool(Object o) { return IsAlive(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !IsAlive(a), bNull = !IsAlive(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && !IsAlive(this);
		}

		public override int GetHashCode() { return m_InstanceId; }

		// A copy of a plain asset (material, texture...): every field copied, a new id, "(Clone)" added to its name.
		internal Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			copy.m_InstanceId = ++s_NextId;
			copy.m_Destroyed = false;
			copy.m_Name = name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, true, (position, rotation)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, true, (position, rotation)); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, false, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent, false, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Instantiate(original, parent, worldPositionStays, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Instantiate(original, null, true, (position, rotation)); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		// Takes effect at the end of the frame (after t seconds of game time when t > 0).
		public static void Destroy(Object obj, float t) { Lifecycle.Destroy(obj, t, false); }

		public static void DestroyImmediate(Object obj) { Lifecycle.Destroy(obj, 0f, true); }

		// A root object's whole tree moves to the scene that Single loads keep; as in Unity, a child is kept by nothing
		// (a warning, and it stays in its scene).
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!IsAlive(go)) return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_Scene = Scenes.DontDestroy;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var o in FindAll(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in FindAll(type)) return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(FindAll(type)).ToArray(); }

		// Active scene objects and their components, in creation order.
		private static IEnumerable<Object> FindAll(Type type)
		{
			foreach (var go in EngineHost.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.m_Components.ToArray())
					if (IsAlive(c) && type.IsInstanceOfType(c)) yield return c;
			}
		}
	}
}
