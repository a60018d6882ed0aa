// Stand-in for the outside flick-gesture library's component: on the object it sits on, a quick stroke of the pointer (down,
// at least MinDistance pixels, up within MaxSeconds) is a flick; Flicked tells its direction, the longer axis of the stroke.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class FlickGesture : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public float MinDistance = 50f;
	public float MaxSeconds = 0.5f;

	public event EventHandler<FlickEventArgs> Flicked;

	private float downTime;

	public void OnPointerDown(PointerEventData eventData)
	{
		downTime = Time.realtimeSinceStartup;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		Vector2 stroke = eventData.position - eventData.pressPosition;
		if (stroke.magnitude < MinDistance || Time.realtimeSinceStartup - downTime > MaxSeconds || Flicked == null)
			return;
		FlickEventArgs.Direction4 direction = Mathf.Abs(stroke.x) >= Mathf.Abs(stroke.y)
			? (stroke.x > 0 ? FlickEventArgs.Direction4.Right : FlickEventArgs.Direction4.Left)
			: (stroke.y > 0 ? FlickEventArgs.Direction4.Up : FlickEventArgs.Direction4.Down);
		Flicked(this, new FlickEventArgs(direction));
	}
}
