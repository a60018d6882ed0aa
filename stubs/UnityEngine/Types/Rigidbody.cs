// Stand-in for Unity's Rigidbody: no simulation; AddForce changes the kept velocity as one physics step
// (mass 1, step 0.02 s) would.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		private const float FixedStep = 0.02f;

		public Vector3 velocity { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) velocity += force * FixedStep;
			else velocity += force;
		}
	}
}
