// Stand-in for Unity's UnityEngine.UI.Dropdown: a list of options and the index of the chosen one.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		[System.Serializable]
		public class OptionData
		{
			public OptionData(string text) { this.text = text; }

			public string text { get; set; }
		}

		[SerializeField] private List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] private int m_Value;

		public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }

		// Kept within the options' indexes; with no options the value stays as it is (as in Unity).
		public int value
		{
			get { return m_Value; }
			set
			{
				if (m_Options.Count == 0) return;
				m_Value = System.Math.Clamp(value, 0, m_Options.Count - 1);
			}
		}
	}
}
