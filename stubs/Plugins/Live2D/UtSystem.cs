// Stand-in for the Live2D Cubism 2 SDK's live2d.UtSystem: the clock the SDK's motions run on.
namespace live2d
{
	public static class UtSystem
	{
		private static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

		// Milliseconds since the SDK clock started.
		public static long getUserTimeMSec()
		{
			return clock.ElapsedMilliseconds;
		}
	}
}
