// Stand-in for the engine's ScriptableObject (UnityEngine): data objects with Awake/OnEnable on creation and OnDisable/OnDestroy on destruction.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A data object that lives outside game objects.</summary>
    public class ScriptableObject : Object
    {
        /// <summary>Creates an instance; Awake and OnEnable run at once.</summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>Creates an instance; Awake and OnEnable run at once.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + (type == null ? "null" : type.Name) + " couldn't be created because it is not a ScriptableObject type or is abstract.");
                return null;
            }
            ScriptableObject instance;
            try
            {
                instance = (ScriptableObject)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception);
                return null;
            }
            instance.Activate();
            return instance;
        }

        /// <summary>Registers the instance and sends Awake and OnEnable.</summary>
        internal void Activate()
        {
            PlayerLoop.Register(this);
            PlayerLoop.SendMessage(this, "Awake");
            if (!m_IsDestroyed)
            {
                PlayerLoop.SendMessage(this, "OnEnable");
            }
        }

        internal override void DestroyNow()
        {
            if (m_IsDestroyed)
            {
                return;
            }
            PlayerLoop.SendMessage(this, "OnDisable");
            PlayerLoop.SendMessage(this, "OnDestroy");
            m_IsDestroyed = true;
            PlayerLoop.Unregister(this);
        }
    }
}
