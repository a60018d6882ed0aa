// Stand-in for Unity's BoxCollider: keeps its box size (Unity's default 1,1,1); no physics.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}
}
