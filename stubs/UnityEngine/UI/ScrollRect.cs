// Stand-in for Unity's UnityEngine.UI.ScrollRect: holds the scroll position (0..1 per axis) and fires onValueChanged in LateUpdate after it moved.
// A drag on it (or on what it holds) moves the content with the pointer: without a layout, by the drag's distance over
// the view's size that way (its rect: 100 pixels unless the scene gives its size).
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
		private Vector2 m_DragStartPosition;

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

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			m_DragStartPosition = m_Position;
		}

		// Content dragged up shows what is below it: the vertical position falls toward 0 (the bottom).
		public virtual void OnDrag(PointerEventData eventData)
		{
			Rect rect = ((RectTransform)transform).rect;
			Vector2 moved = eventData.position - eventData.pressPosition;
			float x = m_DragStartPosition.x - moved.x / (rect.width > 0f ? rect.width : 100f);
			float y = m_Vertical ? m_DragStartPosition.y - moved.y / (rect.height > 0f ? rect.height : 100f) : m_DragStartPosition.y;
			normalizedPosition = new Vector2(x, y);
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
