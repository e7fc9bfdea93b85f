// Stand-in for the engine's ExecuteEvents (UnityEngine.EventSystems): sends an event to the handlers on a game object.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>Sends events to the handler components of game objects.</summary>
    public static class ExecuteEvents
    {
        /// <summary>Calls one handler with the event data.</summary>
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>Casts the event data to the type the handler expects; throws when it is not.</summary>
        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            if ((data as T) == null)
            {
                throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data.GetType(), typeof(T)));
            }
            return data as T;
        }

        private static void Execute(IPointerEnterHandler handler, BaseEventData eventData)
        {
            handler.OnPointerEnter(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IPointerExitHandler handler, BaseEventData eventData)
        {
            handler.OnPointerExit(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IPointerDownHandler handler, BaseEventData eventData)
        {
            handler.OnPointerDown(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IPointerUpHandler handler, BaseEventData eventData)
        {
            handler.OnPointerUp(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IPointerClickHandler handler, BaseEventData eventData)
        {
            handler.OnPointerClick(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IBeginDragHandler handler, BaseEventData eventData)
        {
            handler.OnBeginDrag(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IDragHandler handler, BaseEventData eventData)
        {
            handler.OnDrag(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(IEndDragHandler handler, BaseEventData eventData)
        {
            handler.OnEndDrag(ValidateEventData<PointerEventData>(eventData));
        }

        private static void Execute(ISelectHandler handler, BaseEventData eventData)
        {
            handler.OnSelect(eventData);
        }

        private static void Execute(IDeselectHandler handler, BaseEventData eventData)
        {
            handler.OnDeselect(eventData);
        }

        private static void Execute(ISubmitHandler handler, BaseEventData eventData)
        {
            handler.OnSubmit(eventData);
        }

        /// <summary>
        /// This stub has only these eleven functors. Unity's ExecuteEvents also provides functors
        /// for initialize-potential-drag, drop, scroll, update-selected, move and cancel, plus
        /// helpers such as ExecuteHierarchy, GetEventHandler and CanHandleEvent, none of which
        /// exist here.
        /// </summary>
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = Execute;
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = Execute;
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = Execute;
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = Execute;
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = Execute;
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = Execute;
        public static EventFunction<IDragHandler> dragHandler { get; } = Execute;
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = Execute;
        public static EventFunction<ISelectHandler> selectHandler { get; } = Execute;
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = Execute;
        public static EventFunction<ISubmitHandler> submitHandler { get; } = Execute;

        /// <summary>
        /// Calls the functor on every active and enabled component of the target that implements
        /// T. Exceptions of a handler are logged. True when at least one handler was found.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = GetEventList<T>(target);
            foreach (T handler in handlers)
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        private static List<T> GetEventList<T>(GameObject target) where T : IEventSystemHandler
        {
            var handlers = new List<T>();
            if (target == null || !target.activeInHierarchy)
            {
                return handlers;
            }
            foreach (Component component in target.GetComponents<Component>())
            {
                if (!(component is T handler))
                {
                    continue;
                }
                if (component is Behaviour behaviour && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                handlers.Add(handler);
            }
            return handlers;
        }
    }
}
