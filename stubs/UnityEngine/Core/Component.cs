// Stand-in for the engine's Component and Behaviour classes (UnityEngine): lifecycle state and GetComponent forwards.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base class of everything attached to a game object. Engine messages (Awake, OnEnable, Start, Update,
    /// LateUpdate, OnDisable, OnDestroy, ...) are found by name and called by reflection, on any component type.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_Live;

        /// <summary>The game object this component is attached to.</summary>
        public GameObject gameObject => m_GameObject;

        /// <summary>The transform of the game object.</summary>
        public Transform transform => m_GameObject?.transform;

        /// <summary>The tag of the game object.</summary>
        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        internal override string GetName()
        {
            return m_GameObject != null ? m_GameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        /// <summary>Whether the component's own enabled flag is set (always true for plain components).</summary>
        internal virtual bool IsEnabledSelf => true;

        /// <summary>Brings the component's lifecycle state in line with its object's activation and its enabled flag.</summary>
        internal void UpdateLifecycle()
        {
            if (m_IsDestroyed || m_GameObject == null || m_GameObject.m_BeingDestroyed || m_GameObject.m_Constructing)
            {
                return;
            }
            bool active = m_GameObject.activeInHierarchy;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                PlayerLoop.SendMessage(this, "Awake");
                if (m_IsDestroyed || m_GameObject.m_BeingDestroyed)
                {
                    return;
                }
                active = m_GameObject.activeInHierarchy;
            }
            bool shouldBeLive = active && IsEnabledSelf;
            if (shouldBeLive && !m_Live)
            {
                m_Live = true;
                PlayerLoop.SendMessage(this, "OnEnable");
            }
            else if (!shouldBeLive && m_Live)
            {
                Disable(!active);
            }
        }

        /// <summary>Sends OnDisable when the component was live; stops its coroutines when its object goes inactive.</summary>
        internal void Disable(bool objectInactive)
        {
            if (objectInactive)
            {
                Coroutines.StopAll(this);
            }
            if (m_Live)
            {
                m_Live = false;
                PlayerLoop.SendMessage(this, "OnDisable");
            }
        }

        /// <summary>Sends OnDestroy (only to components that were awoken) and stops the coroutines.</summary>
        internal void SendDestroyMessage()
        {
            Coroutines.StopAll(this);
            if (m_Awoken)
            {
                m_Awoken = false;
                PlayerLoop.SendMessage(this, "OnDestroy");
            }
        }

        /// <summary>Removes the component now: OnDisable, OnDestroy, then detached from its object.</summary>
        internal override void DestroyNow()
        {
            if (m_IsDestroyed)
            {
                return;
            }
            if (m_GameObject == null)
            {
                m_IsDestroyed = true;
                return;
            }
            if (this is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
                return;
            }
            Disable(true);
            SendDestroyMessage();
            m_GameObject.m_Components.Remove(this);
            m_IsDestroyed = true;
            PlayerLoop.Unregister(this);
        }

        /// <summary>Whether the game object carries the tag.</summary>
        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public bool TryGetComponent<T>(out T component)
        {
            return m_GameObject.TryGetComponent(out component);
        }

        public bool TryGetComponent(Type type, out Component component)
        {
            return m_GameObject.TryGetComponent(type, out component);
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public void GetComponents<T>(List<T> results)
        {
            m_GameObject.GetComponents(results);
        }

        public Component[] GetComponents(Type type)
        {
            return m_GameObject.GetComponents(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren(type, includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            m_GameObject.GetComponentsInChildren(includeInactive, result);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInParent<T>(includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            return m_GameObject.GetComponentInParent(type, includeInactive);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInParent<T>(includeInactive);
        }
    }

    /// <summary>A component that can be enabled or disabled; enabling drives OnEnable/OnDisable.</summary>
    public class Behaviour : Component
    {
        private bool m_EnabledSelf = true;

        /// <summary>Enabled behaviours are updated; toggling sends OnEnable/OnDisable when the object is active.</summary>
        public bool enabled
        {
            get { return m_EnabledSelf; }
            set
            {
                if (m_EnabledSelf == value)
                {
                    return;
                }
                m_EnabledSelf = value;
                UpdateLifecycle();
            }
        }

        /// <summary>True once the behaviour is enabled on an active object (and OnEnable was sent).</summary>
        public bool isActiveAndEnabled => m_Live && !m_IsDestroyed;

        internal override bool IsEnabledSelf => m_EnabledSelf;

        internal void SetEnabledSilently(bool value)
        {
            m_EnabledSelf = value;
        }
    }
}
