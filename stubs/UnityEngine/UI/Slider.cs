// Stand-in for Unity's UnityEngine.UI.Slider: a value kept within its range (0..1 unless the scene gives another); a change
// fires onValueChanged with the new value. A drag on it moves the value, as Unity's does while the pointer holds the handle:
// there is no layout to place the pointer on the slider, so the value moves by the pointer's distance from where it went
// down, along the slider's direction, over the slider's length that way (its rect's width, or height for a vertical one:
// 100 unless the scene gives its size), times the range.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Slider : Selectable, IPointerDownHandler, IDragHandler
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		// Unity's default range.
		[SerializeField] private float m_MinValue = 0f;
		[SerializeField] private float m_MaxValue = 1f;

		[SerializeField] private Direction m_Direction = Direction.LeftToRight;

		[SerializeField] private float m_Value;

		private SliderEvent m_OnValueChanged = new SliderEvent();

		private float m_PressValue;

		public Direction direction { get { return m_Direction; } set { m_Direction = value; } }

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public virtual float value
		{
			get { return m_Value; }
			set
			{
				float v = Math.Clamp(value, m_MinValue, m_MaxValue);
				if (m_Value == v) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			m_PressValue = m_Value;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!interactable) return;
			bool horizontal = m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft;
			Rect rect = ((RectTransform)transform).rect;
			float length = horizontal ? rect.width : rect.height;
			Vector2 moved = eventData.position - eventData.pressPosition;
			float share = length > 0f ? (horizontal ? moved.x : moved.y) / length : 0f;
			bool reverse = m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom;
			value = m_PressValue + (reverse ? -share : share) * (m_MaxValue - m_MinValue);
		}
	}
}
