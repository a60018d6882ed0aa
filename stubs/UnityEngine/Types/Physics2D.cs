// Stand-in for Unity's Physics2D: there is no 2D physics world, so no point overlaps a collider.
namespace UnityEngine
{
	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point) { return null; }
	}
}
