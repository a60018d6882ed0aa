// Stand-in engine part (not a Unity type): when scripts get Awake/OnEnable/Start/OnDisable/OnDestroy, adding components,
// and destroying objects at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		private static int s_Suspended;                                      // > 0 while a scene or a clone is being built
		private static readonly List<GameObject> s_Held = new List<GameObject>();
		private static readonly List<Object> s_ToDestroy = new List<Object>();
		private static readonly List<(Object obj, double time)> s_Timed = new List<(Object, double)>();

		internal static void Clear()
		{
			s_Suspended = 0;
			s_Held.Clear();
			s_ToDestroy.Clear();
			s_Timed.Clear();
		}

		// Holds Awake/OnEnable of objects made until Resume, so a whole scene or clone exists before its scripts wake.
		internal static void Suspend() { s_Suspended++; }

		internal static void Resume()
		{
			if (--s_Suspended > 0) return;
			var held = s_Held.ToArray();
			s_Held.Clear();
			foreach (var go in held) RefreshObject(go);
		}

		internal static Component AddComponent(GameObject go, Type type, int placeholderDepth, bool placeholders)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type)) throw new ArgumentException("AddComponent: " + type + " is not a Component");
			if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
			if (type.IsAbstract) { Debug.LogError("Cannot add component of abstract type " + type.Name); return null; }
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (rt != null && !rt.IsAbstract && go.Existing(rt) == null) AddComponent(go, rt, placeholderDepth, placeholders);
			if (placeholders && typeof(MonoBehaviour).IsAssignableFrom(type)) Placeholders.AddAnimatorIfUsed(go, type);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (placeholders) Placeholders.Fill(c, placeholderDepth);
			if (c is MonoBehaviour mb) Refresh(mb);
			return c;
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour mb) EngineHost.s_Behaviours.Add(mb);
		}

		// Brings a script in line with its object's state: Awake once active, then OnEnable/OnDisable as it turns on/off.
		internal static void Refresh(MonoBehaviour mb)
		{
			var go = mb.m_GameObject;
			if (mb.m_Destroyed || go == null || go.m_IsAsset) return;
			bool active = go.activeInHierarchy;
			if (active && s_Suspended > 0) { Hold(go); return; }
			if (active && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Messages.Send(mb, Messages.AwakeName);
				if (mb.m_Destroyed) return;
				active = go.activeInHierarchy;
			}
			bool on = active && mb.enabled && mb.m_Awoken;
			if (on && !mb.m_EnabledCalled)
			{
				mb.m_EnabledCalled = true;
				Messages.Send(mb, Messages.OnEnableName);
			}
			else if (!on && mb.m_EnabledCalled)
			{
				mb.m_EnabledCalled = false;
				Messages.Send(mb, Messages.OnDisableName);
			}
			// Unity stops the coroutines of an object that is deactivated (not of a script merely disabled).
			if (!go.activeInHierarchy) Coroutines.Stop(mb, c => true);
		}

		private static void Hold(GameObject go) { if (!s_Held.Contains(go)) s_Held.Add(go); }

		internal static void RefreshObject(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb) Refresh(mb);
				else if (c is Animator animator && !go.activeInHierarchy) animator.Sample();   // seen inactive: it restarts once active
		}

		internal static void RefreshTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			RefreshObject(go);
			foreach (var child in go.transform.m_Children.ToArray()) RefreshTree(child.m_GameObject);
		}

		// Start for every script that is awake and enabled but not started yet (repeated for scripts made by Start).
		internal static void RunStarts()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				bool any = false;
				foreach (var mb in EngineHost.s_Behaviours.ToArray())
				{
					if (mb.m_Started || !mb.m_EnabledCalled || mb.m_Destroyed) continue;
					mb.m_Started = true;
					any = true;
					Messages.Send(mb, Messages.StartName);
				}
				if (!any) return;
			}
		}

		// Sends a message to every started, enabled script on an active object.
		internal static void Broadcast(string message, bool startedOnly)
		{
			foreach (var mb in EngineHost.s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || !mb.m_EnabledCalled || (startedOnly && !mb.m_Started)) continue;
				if (!Messages.Has(mb, message)) continue;
				if (!mb.m_GameObject.activeInHierarchy) continue;
				Messages.Send(mb, message);
			}
		}

		internal static void Destroy(Object obj, float t, bool immediate)
		{
			if (!Object.IsAlive(obj)) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (immediate) { DestroyNow(obj); return; }
			if (t > 0f) { s_Timed.Add((obj, Time.time + t)); return; }
			if (obj is GameObject go) go.m_PendingDestroy = true;
			if (obj is Component c) c.m_PendingDestroy = true;
			if (!s_ToDestroy.Contains(obj)) s_ToDestroy.Add(obj);
		}

		internal static void RunDestroys()
		{
			for (int i = s_Timed.Count - 1; i >= 0; i--)
				if (s_Timed[i].time <= Time.time) { s_ToDestroy.Add(s_Timed[i].obj); s_Timed.RemoveAt(i); }
			while (s_ToDestroy.Count > 0)
			{
				var obj = s_ToDestroy[0];
				s_ToDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		// OnDisable for enabled scripts, OnDestroy for awoken ones, then the object (and its children) equals null.
		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj)) return;
			if (obj is GameObject go)
			{
				var all = new List<GameObject>();
				Collect(go, all);
				foreach (var g in all)
					foreach (var c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb && mb.m_EnabledCalled && !mb.m_Destroyed)
						{
							mb.m_EnabledCalled = false;
							Messages.Send(mb, Messages.OnDisableName);
						}
				foreach (var g in all)
					foreach (var c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Messages.Send(mb, Messages.OnDestroyName);
				if (go.m_Destroyed) return;
				go.transform.Detach();
				foreach (var g in all)
				{
					foreach (var c in g.m_Components) Kill(c);
					g.m_Destroyed = true;
					EngineHost.Forget(g);
				}
			}
			else if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb)
				{
					if (mb.m_EnabledCalled) { mb.m_EnabledCalled = false; Messages.Send(mb, Messages.OnDisableName); }
					if (mb.m_Awoken) Messages.Send(mb, Messages.OnDestroyName);
				}
				comp.m_GameObject?.m_Components.Remove(comp);
				Kill(comp);
			}
			else obj.m_Destroyed = true;
		}

		private static void Kill(Component c)
		{
			c.m_Destroyed = true;
			if (c is MonoBehaviour mb)
			{
				Coroutines.Stop(mb, x => true);
				Invokes.Cancel(mb, null);
			}
		}

		private static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (var t in go.transform.m_Children.ToArray()) Collect(t.m_GameObject, into);
		}
	}
}
