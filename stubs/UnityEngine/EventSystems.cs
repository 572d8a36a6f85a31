// Stand-in for the Unity engine: UnityEngine.EventSystems (event system, pointer event data, handler interfaces).
namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

	public abstract class UIBehaviour : MonoBehaviour
	{
		public bool IsActive() { return isActiveAndEnabled; }
	}

	// The scene's event system: the last one enabled is current.
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; private set; }

		void OnEnable() { current = this; }

		void OnDisable()
		{
			if (current == this)
				current = null;
		}
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }

		// The finger (or -1 for the left mouse button) that raised the event.
		public int pointerId { get; set; }
	}
}
