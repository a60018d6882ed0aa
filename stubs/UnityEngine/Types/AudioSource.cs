// Stand-in for Unity's AudioSource: keeps clip/volume/loop and a play clock; no sound. A started clip plays
// for its length (a clip of unknown length 0 ends at once) unless it loops; Pause and Stop end playing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private bool playing;
		private float startTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null) return false;
				return loop || Time.realtimeSinceStartup - startTime < clip.length;
			}
		}

		public void Play()
		{
			playing = true;
			startTime = Time.realtimeSinceStartup;
		}

		public void Stop() { playing = false; }

		public void Pause() { playing = false; }

		// No samples are mixed: the output is silence.
		public void GetOutputData(float[] samples, int channel)
		{
			if (samples != null) System.Array.Clear(samples, 0, samples.Length);
		}
	}
}
