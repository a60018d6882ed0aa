// Stand-in for Unity's legacy Animation: no clips; a clip Played by name counts as playing for 1 s of real time.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		private const float ClipLength = 1f;
		private string playing;
		private float startTime;

		public bool isPlaying => playing != null && Time.realtimeSinceStartup - startTime < ClipLength;

		public bool Play(string animation)
		{
			playing = animation ?? "";
			startTime = Time.realtimeSinceStartup;
			return true;
		}

		public bool Play() { return Play(""); }

		public void Stop() { playing = null; }
	}
}
