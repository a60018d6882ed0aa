// Stand-in for the Live2D Cubism 2 framework's live2d.framework.L2DTargetPoint: the face
// direction follows the point set by Set, reaching it in about 0.15 s.
using live2d;

namespace live2d.framework
{
	public class L2DTargetPoint
	{
		private const float TimeToTarget = 0.15f;

		private float targetX;
		private float targetY;
		private float x;
		private float y;
		private long lastMSec = -1;

		public void Set(float x, float y)
		{
			targetX = x;
			targetY = y;
		}

		public void update()
		{
			long now = UtSystem.getUserTimeMSec();
			float step = lastMSec < 0 ? 0f : (now - lastMSec) / 1000f / TimeToTarget;
			lastMSec = now;
			if (step > 1f)
			{
				step = 1f;
			}
			x += (targetX - x) * step;
			y += (targetY - y) * step;
		}

		public float getX()
		{
			return x;
		}

		public float getY()
		{
			return y;
		}
	}
}
