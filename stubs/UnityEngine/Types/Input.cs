// Stand-in for Unity's Input: there is no keyboard or touch screen; the host drives one pointer (the mouse, which Unity
// also reports as button "Fire1") with Press/Move/Release (host-side, not Unity members). A press or release made
// between frames is seen by the next frame's GetMouseButtonDown/Up, as a real press is seen by the frame after it.
// A press on (or a move onto) a named object also sends the pointer's events there, as Unity's EventSystem does (PointerDispatch).
// Taps on buttons reach the game through their UI events instead.
namespace UnityEngine
{
	public static class Input
	{
		private static Vector3 s_Position;
		private static bool s_Held;
		private static int s_DownFrame = -1, s_UpFrame = -1;

		public static Vector3 mousePosition => s_Position;

		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && GetMouseButton(0); }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetMouseButtonDown(0); }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_DownFrame == EngineHost.FrameCount; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_UpFrame == EngineHost.FrameCount; }

		// Host side: the pointer goes down at (x, y) in screen pixels, over the object named (if any), and stays down.
		public static void Press(float x, float y, GameObject over = null)
		{
			s_Position = new Vector3(x, y, 0f);
			s_Held = true;
			s_DownFrame = EngineHost.FrameCount + 1;
			EventSystems.PointerDispatch.Down(over, new Vector2(x, y));
		}

		// Host side: the pointer moves (pressed or not), onto the object named (if any).
		public static void Move(float x, float y, GameObject over = null)
		{
			s_Position = new Vector3(x, y, 0f);
			EventSystems.PointerDispatch.Move(new Vector2(x, y), over);
		}

		// Host side: the pointer is lifted where it is.
		public static void Release()
		{
			if (!s_Held) return;
			s_Held = false;
			s_UpFrame = EngineHost.FrameCount + 1;
			EventSystems.PointerDispatch.Up();
		}
	}
}
