// Stand-in for XLabs.Cryptography.MD5: the real MD5 digest, computed by
// System.Security.Cryptography (decopriBaseApi signs each request body with it).
namespace XLabs.Cryptography
{
	public sealed class MD5
	{
		private MD5()
		{
		}

		public static MD5 Create()
		{
			return new MD5();
		}

		public byte[] ComputeHash(byte[] buffer)
		{
			return System.Security.Cryptography.MD5.HashData(buffer);
		}
	}
}
