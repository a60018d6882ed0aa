// Stand-in engine part (not a Unity type): what Unity's EventSystem and its touch input module do with the one pointer. There
// is no layout to hit-test, so the host names the object the pointer is over (Input.Press, Input.Move); from there, as Unity
// does: enter and exit to the objects the pointer comes over and leaves (up to the parent they share), pointer down to that
// object or the nearest parent with a handler, a drag (begin, each move, end) to the nearest drag handler once the pointer
// has moved past the drag threshold, pointer up to the pressed object, a click when the release ends on the press's click
// handler without a drag taking the press over (else, after a drag, a drop on the object under the pointer or the nearest
// parent with a drop handler), and the pointer leaves with the finger.
using System;

namespace UnityEngine.EventSystems
{
	internal static class PointerDispatch
	{
		private const float DragThreshold = 10f;    // Unity's EventSystem default, in pixels

		private static PointerEventData s_Data;
		private static GameObject s_Over, s_Press, s_Drag;
		private static bool s_Dragging, s_Click;

		internal static void Down(GameObject over, Vector2 position)
		{
			s_Data = null;
			if (over == null || !over.activeInHierarchy) return;
			s_Data = new PointerEventData(null) { position = position, pressPosition = position };
			Hover(over);
			s_Dragging = false;
			s_Click = true;
			s_Press = ExecuteHierarchy<IPointerDownHandler>(over, h => h.OnPointerDown(s_Data)) ?? Handler<IPointerClickHandler>(over);
			s_Drag = Handler<IDragHandler>(over);
		}

		internal static void Move(Vector2 position, GameObject over)
		{
			if (s_Data == null) return;
			s_Data.position = position;
			if (over != null) Hover(over);
			if (s_Drag == null) return;
			if (!s_Dragging && (position - s_Data.pressPosition).sqrMagnitude >= DragThreshold * DragThreshold)
			{
				Execute<IBeginDragHandler>(s_Drag, h => h.OnBeginDrag(s_Data));
				s_Dragging = true;
				if (s_Press != s_Drag)
				{
					Execute<IPointerUpHandler>(s_Press, h => h.OnPointerUp(s_Data));
					s_Click = false;
					s_Press = null;
				}
			}
			if (s_Dragging) Execute<IDragHandler>(s_Drag, h => h.OnDrag(s_Data));
		}

		internal static void Up()
		{
			if (s_Data == null) return;
			Execute<IPointerUpHandler>(s_Press, h => h.OnPointerUp(s_Data));
			if (s_Click && s_Press != null && s_Press == Handler<IPointerClickHandler>(s_Over))
				Execute<IPointerClickHandler>(s_Press, h => h.OnPointerClick(s_Data));
			else if (s_Dragging)
				ExecuteHierarchy<IDropHandler>(s_Over, h => h.OnDrop(s_Data));
			if (s_Dragging) Execute<IEndDragHandler>(s_Drag, h => h.OnEndDrag(s_Data));
			Hover(null);
			s_Data = null;
			s_Press = s_Drag = null;
		}

		// Exit to the objects left, enter to those come over, each up to the parent both share.
		private static void Hover(GameObject over)
		{
			if (over == s_Over) return;
			Transform shared = over == null ? null : over.transform;
			while (shared != null && (s_Over == null || !s_Over.transform.IsChildOf(shared))) shared = shared.parent;
			for (var t = s_Over != null ? s_Over.transform : null; t != null && t != shared; t = t.parent)
				Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(s_Data));
			for (var t = over != null ? over.transform : null; t != null && t != shared; t = t.parent)
				Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(s_Data));
			s_Over = over;
		}

		// The object itself or its nearest parent with an active handler of T.
		private static GameObject Handler<T>(GameObject go)
		{
			for (var t = go != null ? go.transform : null; t != null; t = t.parent)
				foreach (var c in t.gameObject.GetComponents<T>())
					if (Active(c)) return t.gameObject;
			return null;
		}

		private static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call)
		{
			var handler = Handler<T>(go);
			Execute(handler, call);
			return handler;
		}

		// Each active handler of T on the object; an exception is logged, as Unity's ExecuteEvents does.
		private static void Execute<T>(GameObject go, Action<T> call)
		{
			if (!Object.IsAlive(go)) return;
			foreach (var c in go.GetComponents<T>())
			{
				if (!Active(c)) continue;
				try { call(c); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		private static bool Active(object c)
		{
			return c is Component comp && comp.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
		}
	}
}
