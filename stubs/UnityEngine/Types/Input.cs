// Stand-in for Unity's Input: there is no keyboard, mouse or touch screen; nothing is ever pressed and the
// pointer rests at the screen's lower-left corner. Taps reach the game through its UI events instead.
namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition => Vector3.zero;

		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
	}
}
