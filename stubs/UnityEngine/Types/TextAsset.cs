// Stand-in for Unity's TextAsset: a text file's contents as text and bytes (UTF-8).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] data;

		public TextAsset() : this("") { }

		public TextAsset(string text)
		{
			data = Encoding.UTF8.GetBytes(text ?? "");
		}

		// Stand-in constructor for binary assets (Resources.Load of a .bytes file).
		public TextAsset(byte[] bytes)
		{
			data = bytes ?? new byte[0];
		}

		public byte[] bytes => (byte[])data.Clone();

		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		public override string ToString() { return text; }
	}
}
