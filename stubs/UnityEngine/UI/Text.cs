// Stand-in for Unity's UnityEngine.UI.Text: holds a label's string and estimates its preferred width.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		// Unity's default font size; the width estimate below is based on it.
		private const float FontSize = 14f;
		private static readonly Regex RichTextTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

		[SerializeField] private string m_Text = "";

		// null is kept as an empty string, as in Unity.
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

		// Estimate of the width the text needs on one line per line break: half the font size per
		// narrow (ASCII or half-width) character, the full size per wide one; rich text tags take no room.
		public virtual float preferredWidth
		{
			get
			{
				float widest = 0f;
				foreach (var line in RichTextTag.Replace(m_Text, "").Split('\n'))
				{
					float w = 0f;
					foreach (char c in line) w += (c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F)) ? FontSize * 0.5f : FontSize;
					if (w > widest) widest = w;
				}
				return widest;
			}
		}
	}
}
