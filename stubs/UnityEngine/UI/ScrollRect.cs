// Stand-in for Unity's UnityEngine.UI.ScrollRect: holds the scroll position (0..1 per axis), which a drag on it moves, and
// fires onValueChanged in LateUpdate after it moved.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] private bool m_Vertical = true;

		// A fresh list sits at its top-left corner.
		private Vector2 m_Position = new Vector2(0f, 1f);
		private Vector2 m_PrevPosition = new Vector2(0f, 1f);

		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }

		public Vector2 normalizedPosition
		{
			get { return m_Position; }
			set { m_Position = new Vector2(Math.Clamp(value.x, 0f, 1f), Math.Clamp(value.y, 0f, 1f)); }
		}

		public float verticalNormalizedPosition
		{
			get { return m_Position.y; }
			set { m_Position = new Vector2(m_Position.x, Math.Clamp(value, 0f, 1f)); }
		}

		// There is no content to measure: a drag moves the position by the pointer's distance over the view's size (its rect,
		// 100 pixels unless the scene gives its size), the other way (dragged left, it shows more of the right).
		private Vector2 m_DragStart;

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			m_DragStart = m_Position;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			Rect rect = ((RectTransform)transform).rect;
			Vector2 moved = eventData.position - eventData.pressPosition;
			normalizedPosition = new Vector2(m_DragStart.x - (rect.width > 0f ? moved.x / rect.width : 0f),
				m_Vertical ? m_DragStart.y - (rect.height > 0f ? moved.y / rect.height : 0f) : m_DragStart.y);
		}

		// As in Unity, a moved position is reported once per frame, after the updates.
		protected virtual void LateUpdate()
		{
			if (m_Position.x == m_PrevPosition.x && m_Position.y == m_PrevPosition.y) return;
			m_PrevPosition = m_Position;
			m_OnValueChanged.Invoke(m_Position);
		}
	}
}
