// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine): the current event system and its selection (none until set).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        void OnEnable() { current = this; }

        void OnDisable() { if (current == this) current = null; }
    }
}
