// Stand-in for UnityEngine.EventSystems (uGUI): the current EventSystem and its selected object,
// the pointer data and the drag handler interfaces; no input is routed to handlers.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components, so they can be added with AddComponent.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    /// <summary>The first enabled EventSystem becomes current, and stops being it when disabled.</summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public void SetSelectedGameObject(GameObject selected)
        {
        }

        private void OnEnable()
        {
            if (current == null)
                current = this;
        }

        private void OnDisable()
        {
            if (current == this)
                current = null;
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
