// Stand-in for Unity's Collision: the contacts of a collision. There is no physics, so the engine never makes
// one; a host or test may build one to call OnCollisionEnter.
namespace UnityEngine
{
	public class Collision
	{
		public Collision(params ContactPoint[] contacts)
		{
			this.contacts = contacts ?? new ContactPoint[0];
		}

		public ContactPoint[] contacts { get; }
	}
}
