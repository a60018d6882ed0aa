// Stand-in for Unity's Camera: keeps its settings; renders nothing. Camera.main is the first enabled camera
// on an active object tagged "MainCamera" (else the first enabled one). ScreenToWorldPoint maps screen pixels orthographically around
// the camera's position (orthographicSize = half the screen height in world units).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float depth { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }

		// Draws nothing: the target keeps its blank pixels.
		public void Render() { }

		public static Camera main
		{
			get
			{
				foreach (var go in EngineHost.AllObjects())
				{
					if (go == null || !go.activeInHierarchy || go.tag != "MainCamera") continue;
					var cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				foreach (var go in EngineHost.AllObjects())
				{
					if (go == null || !go.activeInHierarchy) continue;
					var cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			var origin = transform.position;
			return new Vector3(
				origin.x + (position.x - Screen.width / 2f) * unitsPerPixel,
				origin.y + (position.y - Screen.height / 2f) * unitsPerPixel,
				origin.z + position.z);
		}
	}
}
