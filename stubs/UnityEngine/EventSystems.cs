// Part of the plain stand-in of the Unity engine: UnityEngine.EventSystems, the event system that tells whether the pointer is over the UI.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        // Stand-in's own: what IsPointerOverGameObject answers, set by the host (nothing is laid out, so no pointer is over the UI by itself).
        public static bool PointerOverGameObject;

        // The first enabled event system, unless the host set another.
        public static EventSystem current { get; set; }

        public bool IsPointerOverGameObject() => PointerOverGameObject;
        public bool IsPointerOverGameObject(int pointerId) => PointerOverGameObject;

        void OnEnable()
        {
            if (current == null) current = this;
        }

        void OnDisable()
        {
            if (current == this) current = null;
        }
    }
}
