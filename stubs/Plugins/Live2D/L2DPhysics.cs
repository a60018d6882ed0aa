// Stand-in for the Live2D Cubism 2 framework's live2d.framework.L2DPhysics: holds the physics
// settings; no hair or cloth is simulated, so updateParam leaves the parameters as they are.
using live2d;

namespace live2d.framework
{
	public class L2DPhysics
	{
		private L2DPhysics(byte[] data)
		{
			Settings = data;
		}

		internal byte[] Settings { get; private set; }

		public static L2DPhysics load(byte[] data)
		{
			return new L2DPhysics(data);
		}

		public void updateParam(Live2DModelUnity model)
		{
		}
	}
}
