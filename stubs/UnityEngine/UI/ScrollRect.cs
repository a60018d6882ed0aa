// Stand-in for Unity's UnityEngine.UI.ScrollRect: holds the scroll position (0..1 per axis) and fires onValueChanged in LateUpdate after it moved.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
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

		// As in Unity, a moved position is reported once per frame, after the updates.
		protected virtual void LateUpdate()
		{
			if (m_Position.x == m_PrevPosition.x && m_Position.y == m_PrevPosition.y) return;
			m_PrevPosition = m_Position;
			m_OnValueChanged.Invoke(m_Position);
		}
	}
}
