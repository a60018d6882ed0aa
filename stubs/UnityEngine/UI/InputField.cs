// Stand-in for Unity's UnityEngine.UI.InputField: holds the entered text and shows it on its text component; a change fires
// onValueChanged, ending an edit fires onEndEdit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[SerializeField] private string m_Text = "";
		[SerializeField] private Text m_TextComponent;

		private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		private SubmitEvent m_OnEndEdit = new SubmitEvent();

		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

		public Text textComponent
		{
			get { return m_TextComponent; }
			set { m_TextComponent = value; UpdateLabel(); }
		}

		// null is kept as an empty string, as in Unity.
		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (m_Text == v) return;
				m_Text = v;
				UpdateLabel();
				m_OnValueChanged.Invoke(v);
			}
		}

		private void UpdateLabel()
		{
			if (m_TextComponent != null) m_TextComponent.text = m_Text;
		}
	}
}
