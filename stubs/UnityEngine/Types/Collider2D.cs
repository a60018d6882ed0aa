// Stand-in for Unity's Collider2D: base of the 2D colliders; no physics.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}
}
