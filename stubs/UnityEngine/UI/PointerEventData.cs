// Stand-in for Unity's UnityEngine.EventSystems event data (AbstractEventData, BaseEventData, PointerEventData) and EventSystem: plain holders of a pointer's positions.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour { }

	public abstract class AbstractEventData { }

	public class BaseEventData : AbstractEventData
	{
		private readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		// Screen position of the pointer now, and where it went down.
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
	}
}
