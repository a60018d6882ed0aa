// Stand-in for Unity's KeyCode: the keys the game checks (values as in Unity).
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54
	}
}
