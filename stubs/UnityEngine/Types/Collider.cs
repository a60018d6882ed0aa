// Stand-in for Unity's Collider: base of the 3D colliders; no physics.
namespace UnityEngine
{
	public class Collider : Component
	{
	}
}
