// Stand-in for the Live2D Cubism 2 framework's live2d.framework.EyeBlinkMotion: blinks every
// 4 seconds (closing 100 ms, closed 50 ms, opening 150 ms) through the eye-open parameters.
using live2d;

namespace live2d.framework
{
	public class EyeBlinkMotion
	{
		private const long Interval = 4000;
		private const long Closing = 100;
		private const long Closed = 50;
		private const long Opening = 150;

		private readonly long startMSec = UtSystem.getUserTimeMSec();

		public void setParam(Live2DModelUnity model)
		{
			long t = (UtSystem.getUserTimeMSec() - startMSec) % Interval;
			float open = 1f;
			if (t < Closing)
			{
				open = 1f - (float)t / Closing;
			}
			else if (t < Closing + Closed)
			{
				open = 0f;
			}
			else if (t < Closing + Closed + Opening)
			{
				open = (float)(t - Closing - Closed) / Opening;
			}
			model.setParamFloat("PARAM_EYE_L_OPEN", open);
			model.setParamFloat("PARAM_EYE_R_OPEN", open);
		}
	}
}
