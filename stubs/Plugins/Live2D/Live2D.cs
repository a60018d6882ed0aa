// Stand-in for the Live2D Cubism 2 SDK entry class live2d.Live2D: init() only marks the SDK as
// started; nothing is drawn.
namespace live2d
{
	public static class Live2D
	{
		internal static bool IsInitialized { get; private set; }

		public static void init()
		{
			IsInitialized = true;
		}
	}
}
