// Stand-in for the Unity engine: UnityEngine.EventSystems (event system, pointer event data, handler interfaces).
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }

	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	// The scene's event system: the last one enabled is current.
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		protected virtual void OnEnable() { current = this; }

		protected virtual void OnDisable()
		{
			if (current == this)
				current = null;
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		// The finger (or -1 for the left mouse button) that raised the event.
		public int pointerId { get; set; }
	}
}
