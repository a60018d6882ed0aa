// Stand-in for Unity's AudioClip: a named clip without samples; length in seconds (0 when unknown).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; set; }
	}
}
