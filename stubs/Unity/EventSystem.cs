// Stand-in for UnityEngine.EventSystems.EventSystem: the button being clicked (not Unity's code).
namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}
