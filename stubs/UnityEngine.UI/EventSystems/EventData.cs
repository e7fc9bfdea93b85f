// Stand-in for the engine's event data classes (UnityEngine.EventSystems): AbstractEventData, BaseEventData and PointerEventData.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>Event data that can be marked as used.</summary>
    public abstract class AbstractEventData
    {
        protected bool m_Used;

        /// <summary>Clears the used flag.</summary>
        public virtual void Reset()
        {
            m_Used = false;
        }

        /// <summary>Marks the event as used.</summary>
        public virtual void Use()
        {
            m_Used = true;
        }

        /// <summary>Whether the event was used.</summary>
        public virtual bool used
        {
            get { return m_Used; }
        }
    }

    /// <summary>Data of an event sent by an EventSystem.</summary>
    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;

        /// <summary>Creates event data for the given event system (may be null).</summary>
        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    /// <summary>Data of a pointer (mouse or touch) event.</summary>
    public class PointerEventData : BaseEventData
    {
        /// <summary>Mouse buttons.</summary>
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        /// <summary>Object the pointer is over.</summary>
        public GameObject pointerEnter { get; set; }

        /// <summary>Object receiving the drag events.</summary>
        public GameObject pointerDrag { get; set; }

        /// <summary>Objects the pointer is over, from the inner-most.</summary>
        public List<GameObject> hovered = new List<GameObject>();

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }

        /// <summary>Number of clicks in a row.</summary>
        public int clickCount { get; set; }

        /// <summary>Button of the event (Left by default).</summary>
        public InputButton button { get; set; }

        /// <summary>
        /// Camera of the raycast that hit on press. No raycasts are run in the stand-in, so it is
        /// null, as for a screen-space overlay canvas.
        /// </summary>
        public Camera pressEventCamera
        {
            get { return null; }
        }

        /// <summary>Creates pointer data with the left button and no click.</summary>
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            position = Vector2.zero;
            clickCount = 0;
            button = InputButton.Left;
        }
    }
}
