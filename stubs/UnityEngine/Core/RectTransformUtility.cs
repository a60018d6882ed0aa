// Stand-in for Unity's RectTransformUtility: screen point to a world point on a rectangle's plane (no camera projection here).
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect != null ? rect.position.z : 0f);
			return rect != null;
		}
	}
}
