// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine): the current event system and its selection (none: the host clicks buttons directly).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get { return null; } }

        void OnEnable() { current = this; }

        void OnDisable() { if (current == this) current = null; }
    }
}
