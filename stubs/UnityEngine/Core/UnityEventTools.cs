// Stand-in for the editor's event tools (UnityEditor.Events): saves a listener into an event as the inspector does, for the host that builds the scene.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    /// <summary>Adds persistent listeners, which the event keeps with its object, copies with it and calls before the run-time ones.</summary>
    public static class UnityEventTools
    {
        /// <summary>Saves a method of an engine object as a listener of the event.</summary>
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddPersistentCall(call);
        }

        /// <summary>Saves a method of an engine object as a listener that takes the event's argument.</summary>
        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddPersistentCall(call);
        }

        /// <summary>Saves a method of an engine object that takes no argument as a listener of the event.</summary>
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            unityEvent.AddPersistentCall(call);
        }
    }
}
