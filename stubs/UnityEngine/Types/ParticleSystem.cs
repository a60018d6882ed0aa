// Stand-in for Unity's ParticleSystem: no particles; Play runs a clock of `duration` seconds (Unity's default
// 5 s) after which it has stopped; Stop ends it at once.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool started;
		private float startTime;

		public float duration { get; set; } = 5f;

		public bool isPlaying => started && Time.realtimeSinceStartup - startTime < duration;
		public bool isStopped => !isPlaying;

		public void Play()
		{
			started = true;
			startTime = Time.realtimeSinceStartup;
		}

		public void Stop() { started = false; }

		// Removes the live particles; there are none, and the clock runs on as in Unity.
		public void Clear() { }
	}
}
