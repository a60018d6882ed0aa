// Stand-in for Unity's Time: game and real time from the real clock; deltaTime is the real frame time (at most 0.1 s) times timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static float unscaledTime { get; private set; }

		public static float timeScale { get; set; } = 1f;

		public static float realtimeSinceStartup { get { return (float)EngineHost.RealTime; } }

		internal static void Advance(float realDelta)
		{
			unscaledTime += realDelta;
			deltaTime = realDelta * timeScale;
			time += deltaTime;
		}
	}
}
