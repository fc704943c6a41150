// Stand-in for Unity's EventSystem (engine not available here): the selected UI object, set by Host.Select.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; } = new EventSystem();
        public GameObject currentSelectedGameObject { get; internal set; }
    }
}
