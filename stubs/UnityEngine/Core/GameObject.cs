// Stand-in for Unity's GameObject: a named object with components, a Transform in the tree, tag, layer and active state.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;           // a prefab from Resources.Load: outside every scene, gets no messages
		internal SceneData m_Scene;        // meaningful on roots
		internal bool m_PendingDestroy;
		// A placeholder for an object that a scene or prefab would have held: its components are not known, so asking
		// it for a component adds that component (the caller's expectation stands in for the missing scene file).
		internal bool m_Blank;
		internal int m_BlankDepth;          // placeholder depth of the blank object, so what it adds stays bounded
		private string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, null, false) { }

		public GameObject(string name, params Type[] components) : this(name, null, false)
		{
			if (components == null) return;
			foreach (var t in components) AddComponent(t);
		}

		// parent: created directly under it; asset: part of a prefab (no scene, no messages).
		internal GameObject(string name, Transform parent, bool asset)
		{
			this.name = name;
			m_IsAsset = asset || (parent != null && parent.gameObject.m_IsAsset);
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			m_Scene = Scenes.ForNewObject;
			EngineHost.Register(this);
			if (parent != null) m_Transform.Attach(parent, -1);
			else if (!m_IsAsset) EngineHost.AddRoot(this);
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_IsAsset || m_Destroyed) return false;
				for (var t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Lifecycle.RefreshTree(this);
		}

		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }

		public bool CompareTag(string tag) { return m_Tag == tag; }

		public int layer { get; set; }

		public Scene scene { get { return new Scene(m_Transform.root.gameObject.m_Scene); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType) { return Lifecycle.AddComponent(this, componentType, 0, true); }

		public T GetComponent<T>()
		{
			foreach (var c in m_Components) if (c is T t && IsAlive(c)) return t;
			return m_Blank ? (T)(object)AddExpected(typeof(T)) : default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components) if (type.IsInstanceOfType(c) && IsAlive(c)) return c;
			return m_Blank ? AddExpected(type) : null;
		}

		private Component AddExpected(Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || typeof(Transform).IsAssignableFrom(type) || m_PendingDestroy) return null;
			return Lifecycle.AddComponent(this, type, m_BlankDepth, true);
		}

		// The component if present, never added (for the engine's own look-ups).
		internal Component Existing(Type type)
		{
			foreach (var c in m_Components) if (type.IsInstanceOfType(c) && IsAlive(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (var c in m_Components) if (IsAlive(c) && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in m_Components) if (c is T t && IsAlive(c)) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (var go in Tree(includeInactive))
			{
				var c = go.Existing(typeof(T));
				if (c is T found) return found;
			}
			// What the tree holds, nothing added (a blank object takes a component asked of itself only).
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (var go in Tree(includeInactive)) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (var t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy) continue;
				var c = t.m_GameObject.Existing(typeof(T));
				if (c is T found) return found;
			}
			return default(T);
		}

		// This object and its descendants, depth first (only active ones unless includeInactive).
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var child in m_Transform.m_Children.ToArray())
				foreach (var go in child.m_GameObject.Tree(includeInactive))
					yield return go;
		}

		// Active object by name, or by path "A/B" (B under A) or "/A/B" (A a root).
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			var parts = name.Trim('/').Split('/');
			foreach (var go in EngineHost.LiveObjects())
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				var t = go.m_Transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.m_Parent;
					ok = t != null && t.m_GameObject.name == parts[i];
				}
				if (ok && (!rooted || t.m_Parent == null)) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in EngineHost.LiveObjects()) if (go.m_Tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (var go in EngineHost.LiveObjects()) if (go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
