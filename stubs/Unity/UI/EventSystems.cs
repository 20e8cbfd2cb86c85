/*
 * Stands in for UnityEngine.EventSystems: the click and press handler interfaces, the event data and
 * EventSystem.current.
 */
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    // No event system object exists here: current is null.
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; }
    }
}
