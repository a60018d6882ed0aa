// Stand-in for Unity's ContactPoint: one contact of a collision (point and normal).
namespace UnityEngine
{
	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal)
		{
			this.point = point;
			this.normal = normal;
		}

		public Vector3 point { get; }
		public Vector3 normal { get; }
	}
}
