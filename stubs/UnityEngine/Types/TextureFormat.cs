// Stand-in for Unity's TextureFormat: pixel formats the game asks for (values as in Unity).
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}
}
