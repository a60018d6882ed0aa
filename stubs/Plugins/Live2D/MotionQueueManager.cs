// Stand-in for the Live2D Cubism 2 SDK's live2d.MotionQueueManager: plays one motion at a time
// on the SDK clock; a motion that does not loop is finished once its length has run.
namespace live2d
{
	public class MotionQueueManager
	{
		private Live2DMotion current;
		private long startMSec;

		public int startMotion(Live2DMotion motion, bool autoDelete)
		{
			current = motion;
			startMSec = UtSystem.getUserTimeMSec();
			return 0;
		}

		public bool isFinished()
		{
			if (current == null)
			{
				return true;
			}
			return !current.isLoop() && UtSystem.getUserTimeMSec() - startMSec >= current.getDurationMSec();
		}

		public void updateParam(Live2DModelUnity model)
		{
			if (current != null)
			{
				current.apply(model, UtSystem.getUserTimeMSec() - startMSec);
			}
		}
	}
}
