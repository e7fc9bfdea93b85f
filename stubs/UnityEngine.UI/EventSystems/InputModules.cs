// Stand-in for the engine's input modules (UnityEngine.EventSystems): BaseInputModule, PointerInputModule, StandaloneInputModule; input processing is inert.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the modules that turn input into UI events for an EventSystem.</summary>
    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : UIBehaviour
    {
        private EventSystem m_EventSystem;

        /// <summary>The event system on the same game object.</summary>
        protected EventSystem eventSystem
        {
            get { return m_EventSystem; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_EventSystem = GetComponent<EventSystem>();
        }

        /// <summary>Turns the frame's input into events.</summary>
        public abstract void Process();
    }

    /// <summary>Input module that keeps one PointerEventData per pointer id.</summary>
    public abstract class PointerInputModule : BaseInputModule
    {
        /// <summary>Pointer id of the left mouse button.</summary>
        public const int kMouseLeftId = -1;
        /// <summary>Pointer id of the right mouse button.</summary>
        public const int kMouseRightId = -2;
        /// <summary>Pointer id of the middle mouse button.</summary>
        public const int kMouseMiddleId = -3;

        /// <summary>Pointer data by pointer id.</summary>
        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        /// <summary>The last pointer data of a pointer id, or null when that pointer was never seen.</summary>
        protected PointerEventData GetLastPointerEventData(int id)
        {
            m_PointerData.TryGetValue(id, out PointerEventData data);
            return data;
        }
    }

    /// <summary>
    /// Mouse and keyboard input module. The stand-in runs no raycasts, so processing sends no
    /// events; tests drive UI components directly.
    /// </summary>
    public class StandaloneInputModule : PointerInputModule
    {
        /// <summary>Inert: no pointer events are generated.</summary>
        public override void Process()
        {
        }
    }
}
