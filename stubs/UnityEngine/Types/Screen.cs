// Stand-in for Unity's Screen: a fixed portrait phone screen of 750 x 1334 pixels.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 750;
		public static int height => 1334;
	}
}
