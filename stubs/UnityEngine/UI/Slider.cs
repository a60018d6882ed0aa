// Stand-in for Unity's UnityEngine.UI.Slider: a value kept within 0..1; a change fires onValueChanged with the new value.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		// Unity's default range.
		private const float MinValue = 0f;
		private const float MaxValue = 1f;

		[SerializeField] private float m_Value;

		private SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public virtual float value
		{
			get { return m_Value; }
			set
			{
				float v = System.Math.Clamp(value, MinValue, MaxValue);
				if (m_Value == v) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}
	}
}
