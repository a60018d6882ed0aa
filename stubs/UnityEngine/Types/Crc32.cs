// Stand-in helper (not a Unity type): CRC-32 (IEEE) used by Animator.StringToHash and the PNG writer of Texture2D.
namespace UnityEngine
{
	internal static class Crc32
	{
		private static readonly uint[] table = MakeTable();

		private static uint[] MakeTable()
		{
			var t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}

		public static uint Compute(byte[] data, int offset, int count)
		{
			uint c = 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++) c = table[(c ^ data[i]) & 0xFF] ^ (c >> 8);
			return c ^ 0xFFFFFFFFu;
		}
	}
}
