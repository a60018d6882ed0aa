// Stand-in for the Live2D Cubism 2 SDK's live2d.Live2DMotion: reads a .mtn motion (text lines
// "$fps=30" and "PARAM_ID=v0,v1,...") into per-parameter curves and gives the value at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace live2d
{
	public class Live2DMotion
	{
		private readonly Dictionary<string, float[]> curves = new Dictionary<string, float[]>();
		private float fps = 30f;
		private int frameCount;
		private bool loop;

		public static Live2DMotion loadMotion(byte[] data)
		{
			Live2DMotion motion = new Live2DMotion();
			if (data == null)
			{
				return motion;
			}
			foreach (string raw in Encoding.UTF8.GetString(data).Split('\n'))
			{
				string line = raw.Trim();
				int equals = line.IndexOf('=');
				if (line.Length == 0 || line[0] == '#' || equals <= 0)
				{
					continue;
				}
				string key = line.Substring(0, equals).Trim();
				string value = line.Substring(equals + 1).Trim();
				if (key == "$fps")
				{
					float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out motion.fps);
					continue;
				}
				// Other $ settings are skipped, so a motion has no fade-in or fade-out time here;
				// the Cubism 2 SDK reads $fadein and $fadeout from the file.
				if (key[0] == '$')
				{
					continue;
				}
				List<float> values = new List<float>();
				foreach (string item in value.Split(','))
				{
					float number;
					if (float.TryParse(item.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					{
						values.Add(number);
					}
				}
				motion.curves[key] = values.ToArray();
				motion.frameCount = Math.Max(motion.frameCount, values.Count);
			}
			if (motion.fps <= 0f)
			{
				motion.fps = 30f;
			}
			return motion;
		}

		public void setLoop(bool loop)
		{
			this.loop = loop;
		}

		internal bool isLoop()
		{
			return loop;
		}

		internal long getDurationMSec()
		{
			return (long)(frameCount * 1000f / fps);
		}

		internal void apply(Live2DModelUnity model, long elapsedMSec)
		{
			if (frameCount == 0)
			{
				return;
			}
			int frame = (int)(elapsedMSec * fps / 1000f);
			frame = loop ? frame % frameCount : Math.Min(frame, frameCount - 1);
			foreach (KeyValuePair<string, float[]> curve in curves)
			{
				if (curve.Value.Length > 0)
				{
					model.setParamFloat(curve.Key, curve.Value[Math.Min(frame, curve.Value.Length - 1)]);
				}
			}
		}
	}
}
