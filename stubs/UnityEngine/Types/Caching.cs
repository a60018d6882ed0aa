// Stand-in for Unity's Caching: the download cache is the folder "UnityCache" under EngineHost.DataPath
// (WWW.LoadFromCacheOrDownload may keep bundles there); CleanCache deletes it.
using System.IO;

namespace UnityEngine
{
	public static class Caching
	{
		internal static string CacheFolder => Path.Combine(EngineHost.DataPath, "UnityCache");

		public static bool CleanCache()
		{
			try
			{
				if (Directory.Exists(CacheFolder)) Directory.Delete(CacheFolder, true);
				return true;
			}
			catch (IOException) { return false; }
			catch (System.UnauthorizedAccessException) { return false; }
		}
	}
}
