// Stand-in for Unity's Transform: position, rotation and scale in a parent/child tree (sibling order, Find by name or path).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				var t = this;
				while (t.m_Parent != null) t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}

		/// <summary>
		/// This enumerates a copy of the children taken when the loop starts, so children that are
		/// reparented or destroyed during a foreach are still visited. Unity's Transform enumerator
		/// reads the children by index while it runs.
		/// </summary>
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_Parent)) return;
			for (var p = parent; p != null; p = p.m_Parent)
				if (ReferenceEquals(p, this)) { Debug.LogError("Cannot set the parent of '" + name + "' to itself or a child."); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			var oldScene = root.gameObject.m_Scene;
			Detach();
			if (parent != null)
			{
				Attach(parent, -1);
				// Put into a prefab (the host arranging it): part of that asset from now on.
				if (parent.m_GameObject.m_IsAsset)
					foreach (var go in m_GameObject.Tree(true)) go.m_IsAsset = true;
			}
			else
			{
				m_GameObject.m_Scene = oldScene;
				EngineHost.AddRoot(m_GameObject);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				var ps = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Lifecycle.RefreshTree(m_GameObject);
		}

		private static float Div(float a, float b) { return b == 0f ? a : a / b; }

		// Tree bookkeeping only (no messages, no world position kept).
		internal void Attach(Transform parent, int index)
		{
			m_Parent = parent;
			if (index < 0 || index > parent.m_Children.Count) parent.m_Children.Add(this);
			else parent.m_Children.Insert(index, this);
		}

		internal void Detach()
		{
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			else EngineHost.RemoveRoot(m_GameObject);
			m_Parent = null;
		}

		private IList<Transform> Siblings()
		{
			return m_Parent != null ? m_Parent.m_Children : (IList<Transform>)EngineHost.RootTransforms();
		}

		public int GetSiblingIndex() { return Siblings().IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (m_Parent == null) { EngineHost.MoveRoot(m_GameObject, index); return; }
			m_Parent.m_Children.Remove(this);
			m_Parent.m_Children.Insert(Math.Max(0, Math.Min(index, m_Parent.m_Children.Count)), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		// A direct child by name, or a relative path "a/b".
		public Transform Find(string n)
		{
			// A null name gives null in this stub, whereas Unity's Transform.Find throws
			// ArgumentNullException.
			if (n == null) return null;
			var t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (var c in t.m_Children) if (c.m_GameObject.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public bool IsChildOf(Transform parent)
		{
			for (var t = this; t != null; t = t.m_Parent) if (ReferenceEquals(t, parent)) return true;
			return false;
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? v : m_Parent.TransformPoint(v);
		}

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			var v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}

		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
	}
}
