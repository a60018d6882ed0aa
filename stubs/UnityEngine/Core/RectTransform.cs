// Stand-in for Unity's RectTransform: a Transform with a UI rectangle (anchors, pivot, size). Every object's transform is one here.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }

		private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		private Vector2 m_SizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }

		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }

		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		// The position of the pivot relative to the anchors (kept as the local x/y here).
		public Vector2 anchoredPosition
		{
			// Here the local x/y always equals anchoredPosition; in Unity they differ when anchors
			// are off centre, e.g. anchors at (0,0) in a 200 by 200 parent with a centred pivot
			// give localPosition.x = anchoredPosition.x - 100.
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}

		public Vector2 offsetMin
		{
			get { var a = anchoredPosition; return new Vector2(a.x - m_SizeDelta.x * m_Pivot.x, a.y - m_SizeDelta.y * m_Pivot.y); }
			set
			{
				var o = offsetMin;
				float dx = value.x - o.x, dy = value.y - o.y;
				m_SizeDelta = new Vector2(m_SizeDelta.x - dx, m_SizeDelta.y - dy);
				var a = anchoredPosition;
				anchoredPosition = new Vector2(a.x + dx * (1f - m_Pivot.x), a.y + dy * (1f - m_Pivot.y));
			}
		}

		public Vector2 offsetMax
		{
			get { var a = anchoredPosition; return new Vector2(a.x + m_SizeDelta.x * (1f - m_Pivot.x), a.y + m_SizeDelta.y * (1f - m_Pivot.y)); }
			set
			{
				var o = offsetMax;
				float dx = value.x - o.x, dy = value.y - o.y;
				m_SizeDelta = new Vector2(m_SizeDelta.x + dx, m_SizeDelta.y + dy);
				var a = anchoredPosition;
				anchoredPosition = new Vector2(a.x + dx * m_Pivot.x, a.y + dy * m_Pivot.y);
			}
		}

		private Vector2 ParentSize()
		{
			var p = m_Parent as RectTransform;
			if (p == null) return new Vector2(0f, 0f);
			var r = p.rect;
			return new Vector2(r.width, r.height);
		}

		// Size = sizeDelta plus the anchors' share of the parent's size.
		public Rect rect
		{
			get
			{
				var ps = ParentSize();
				float w = m_SizeDelta.x + ps.x * (m_AnchorMax.x - m_AnchorMin.x);
				float h = m_SizeDelta.y + ps.y * (m_AnchorMax.y - m_AnchorMin.y);
				return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			var ps = ParentSize();
			if (axis == Axis.Horizontal) m_SizeDelta = new Vector2(size - ps.x * (m_AnchorMax.x - m_AnchorMin.x), m_SizeDelta.y);
			else m_SizeDelta = new Vector2(m_SizeDelta.x, size - ps.y * (m_AnchorMax.y - m_AnchorMin.y));
		}
	}
}
