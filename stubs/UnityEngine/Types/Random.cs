// Stand-in for Unity's Random: a seeded pseudo-random source; Range(int) excludes max, Range(float) includes it.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

		public static float Range(float min, float max) => min + (max - min) * value;

		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (max < min) return max + 1 + rng.Next(0, min - max);
			return rng.Next(min, max);
		}
	}
}
