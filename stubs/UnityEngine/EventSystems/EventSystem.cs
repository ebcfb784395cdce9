// Stand-in for UnityEngine.EventSystems' UIBehaviour, EventSystem, BaseEventData and PointerEventData (no Unity here): the current event system and the pointer events; the host's input plays the pointer.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentSystem;

        /// <summary>The event system enabled last (as Unity keeps it); null when there is none.</summary>
        public static EventSystem current
        {
            get { return currentSystem; }
            set { currentSystem = value; }
        }

        /// <summary>Not a Unity API: the UI object the pointer is over (the host's input sets it while it points at the UI).</summary>
        public GameObject pointerOverGameObject;

        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return pointerOverGameObject != null && pointerOverGameObject.activeInHierarchy;
        }

        void OnEnable()
        {
            currentSystem = this;
        }

        void OnDisable()
        {
            if (currentSystem == this) currentSystem = null;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public InputButton button = InputButton.Left;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
