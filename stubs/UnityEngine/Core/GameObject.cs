// Stand-in for the engine's GameObject (UnityEngine): component list, activation and the lifecycle it drives.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Options of SendMessage.</summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    /// <summary>
    /// An entity of the scene: a transform, a list of components and an active flag. Components run their
    /// Awake only once the object is active in the hierarchy.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private Transform m_Transform;
        private bool m_ActiveSelf = true;
        private string m_Tag = "Untagged";
        private int m_Layer;
        internal bool m_BeingDestroyed;
        internal bool m_Constructing;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Initialize(name, rect);
            if (components != null)
            {
                foreach (Type type in components)
                {
                    if (type != typeof(Transform) && type != typeof(RectTransform))
                    {
                        AddComponent(type);
                    }
                }
            }
        }

        /// <summary>Builds an object without components' lifecycle (used by Instantiate, which activates the tree later).</summary>
        internal GameObject(string name, bool rectTransform, bool constructing)
        {
            m_Constructing = constructing;
            Initialize(name, rectTransform);
        }

        private void Initialize(string name, bool rectTransform)
        {
            this.name = name;
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            PlayerLoop.Register(this);
        }

        /// <summary>The transform (or RectTransform) of the object.</summary>
        public Transform transform => m_Transform;

        /// <summary>The object itself.</summary>
        public GameObject gameObject => this;

        /// <summary>The active flag of the object itself.</summary>
        public bool activeSelf => m_ActiveSelf;

        /// <summary>True when the object and all its parents are active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_IsDestroyed)
                {
                    return false;
                }
                Transform parent = m_Transform.m_Parent;
                return parent == null || parent.m_GameObject.activeInHierarchy;
            }
        }

        /// <summary>The scene of the object: none (null name) when its root is inactive, as for a prefab asset.</summary>
        public SceneManagement.Scene scene
        {
            get
            {
                GameObject root = m_Transform.root.m_GameObject;
                return new SceneManagement.Scene(root.m_ActiveSelf && !m_IsDestroyed ? SceneManagement.Scene.MainSceneName : null);
            }
        }

        /// <summary>The tag of the object ("Untagged" by default).</summary>
        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        /// <summary>The layer index of the object.</summary>
        public int layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        /// <summary>Whether the object carries the tag.</summary>
        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        /// <summary>Activates or deactivates the object; components get OnEnable/OnDisable (and Awake on first activation).</summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_IsDestroyed)
            {
                return;
            }
            m_ActiveSelf = value;
            RefreshHierarchy();
        }

        /// <summary>Sets the active flag without lifecycle transitions (used by Instantiate before activation).</summary>
        internal void SetActiveSilently(bool value)
        {
            m_ActiveSelf = value;
        }

        /// <summary>Runs the lifecycle transitions of this object and its children after an activation change.</summary>
        internal void RefreshHierarchy()
        {
            if (m_IsDestroyed || m_BeingDestroyed || m_Constructing)
            {
                return;
            }
            foreach (Component component in m_Components.ToArray())
            {
                component.UpdateLifecycle();
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (child.m_Parent == m_Transform)
                {
                    child.m_GameObject.RefreshHierarchy();
                }
            }
        }

        /// <summary>Adds a component of the given type; required components are added first.</summary>
        public T AddComponent<T>() where T : Component
        {
            return AddComponent(typeof(T)) as T;
        }

        /// <summary>Adds a component of the given type; required components are added first.</summary>
        public Component AddComponent(Type componentType)
        {
            return AddComponentInternal(componentType, true);
        }

        /// <param name="applyRequirements">False where the component is restored as saved (a loaded scene): its RequireComponent attributes are not applied.</param>
        internal Component AddComponentInternal(Type componentType, bool runLifecycle, bool applyRequirements = true)
        {
            if (componentType == null)
            {
                throw new ArgumentNullException(nameof(componentType));
            }
            if (m_IsDestroyed)
            {
                return null;
            }
            if (!typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type '" + componentType.Name + "'");
                return null;
            }
            if (componentType.IsAbstract || componentType.IsInterface || componentType.ContainsGenericParameters)
            {
                Debug.LogError("Cannot add component of type '" + componentType.Name + "' to '" + name + "' because it is abstract. Add a derived class instead.");
                return null;
            }
            if (componentType == typeof(RectTransform))
            {
                return UpgradeToRectTransform();
            }
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            Type disallowing = FindDisallowingType(componentType);
            if (disallowing != null && GetComponent(disallowing) != null)
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent require in applyRequirements ? componentType.GetCustomAttributes<RequireComponent>(true) : Array.Empty<RequireComponent>())
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && required != componentType && GetComponent(required) == null)
                    {
                        AddComponentInternal(required, runLifecycle);
                    }
                }
            }

            Component component;
            try
            {
                component = (Component)Activator.CreateInstance(componentType, true);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception);
                return null;
            }
            component.m_GameObject = this;
            m_Components.Add(component);
            PlayerLoop.Register(component);
            if (runLifecycle && !m_Constructing)
            {
                component.UpdateLifecycle();
            }
            return component;
        }

        private static Type FindDisallowingType(Type type)
        {
            for (Type current = type; current != null && current != typeof(Component); current = current.BaseType)
            {
                if (current.IsDefined(typeof(DisallowMultipleComponent), false))
                {
                    return current;
                }
            }
            return null;
        }

        private Component UpgradeToRectTransform()
        {
            if (m_Transform is RectTransform existing)
            {
                return existing;
            }
            Transform old = m_Transform;
            RectTransform rect = new RectTransform();
            rect.m_GameObject = this;
            rect.CopyPlacementFrom(old);
            m_Components[m_Components.IndexOf(old)] = rect;
            m_Transform = rect;
            old.m_IsDestroyed = true;
            return rect;
        }

        /// <summary>The first component of the type (base classes and interfaces match).</summary>
        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T found && !component.m_IsDestroyed)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>The first component of the type (base classes and interfaces match).</summary>
        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component) && !component.m_IsDestroyed)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>Looks for the first component of the type; false when there is none.</summary>
        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        /// <summary>Looks for the first component of the type; false when there is none.</summary>
        public bool TryGetComponent(Type type, out Component component)
        {
            component = GetComponent(type);
            return component != null;
        }

        /// <summary>All components of the type on this object.</summary>
        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            GetComponents(result);
            return result.ToArray();
        }

        /// <summary>Fills <paramref name="results"/> with the components of the type on this object.</summary>
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component component in m_Components)
            {
                if (component is T found && !component.m_IsDestroyed)
                {
                    results.Add(found);
                }
            }
        }

        /// <summary>All components of the type on this object.</summary>
        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component) && !component.m_IsDestroyed)
                {
                    result.Add(component);
                }
            }
            return result.ToArray();
        }

        /// <summary>First component of the type on this object or a descendant (depth first), active ones only unless asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        /// <summary>First component of the type on this object or a descendant (depth first), active ones only unless asked.</summary>
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                Component found = GetComponent(type);
                if (found != null)
                {
                    return found;
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                Component found = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Components of the type on this object and its descendants (depth first).</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            GetComponentsInChildren(includeInactive, result);
            return result.ToArray();
        }

        /// <summary>Fills <paramref name="result"/> with the components of the type on this object and its descendants.</summary>
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            CollectInChildren(typeof(T), includeInactive, component => result.Add((T)(object)component));
        }

        /// <summary>Components of the type on this object and its descendants (depth first).</summary>
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(type, includeInactive, result.Add);
            return result.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, Action<Component> add)
        {
            if (includeInactive || activeInHierarchy)
            {
                foreach (Component component in m_Components)
                {
                    if (type.IsInstanceOfType(component) && !component.m_IsDestroyed)
                    {
                        add(component);
                    }
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.CollectInChildren(type, includeInactive, add);
            }
        }

        /// <summary>First component of the type on this object or an ancestor, active ones only unless asked.</summary>
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        /// <summary>First component of the type on this object or an ancestor, active ones only unless asked.</summary>
        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (Transform current = m_Transform; current != null; current = current.m_Parent)
            {
                GameObject owner = current.m_GameObject;
                if (includeInactive || owner.activeInHierarchy)
                {
                    Component found = owner.GetComponent(type);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>Components of the type on this object and its ancestors.</summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            for (Transform current = m_Transform; current != null; current = current.m_Parent)
            {
                GameObject owner = current.m_GameObject;
                if (includeInactive || owner.activeInHierarchy)
                {
                    foreach (Component component in owner.m_Components)
                    {
                        if (component is T found && !component.m_IsDestroyed)
                        {
                            result.Add(found);
                        }
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>Finds an active root-level or nested object by name ("a/b" paths from a root).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string trimmed = name.TrimStart('/');
            int slash = trimmed.IndexOf('/');
            foreach (GameObject candidate in PlayerLoop.LiveGameObjects())
            {
                if (!candidate.activeInHierarchy)
                {
                    continue;
                }
                if (slash < 0)
                {
                    if (candidate.name == trimmed)
                    {
                        return candidate;
                    }
                }
                else if (candidate.m_Transform.m_Parent == null && candidate.name == trimmed.Substring(0, slash))
                {
                    Transform found = candidate.m_Transform.Find(trimmed.Substring(slash + 1));
                    if (found != null && found.m_GameObject.activeInHierarchy)
                    {
                        return found.m_GameObject;
                    }
                }
            }
            return null;
        }

        /// <summary>Destroys the object tree now: OnDisable for all, then OnDestroy for all, then detaches it.</summary>
        internal override void DestroyNow()
        {
            if (m_IsDestroyed || m_BeingDestroyed)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            CollectTree(tree);
            foreach (GameObject gameObject in tree)
            {
                gameObject.m_BeingDestroyed = true;
            }
            foreach (GameObject gameObject in tree)
            {
                foreach (Component component in gameObject.m_Components.ToArray())
                {
                    component.Disable(true);
                }
            }
            foreach (GameObject gameObject in tree)
            {
                foreach (Component component in gameObject.m_Components.ToArray())
                {
                    component.SendDestroyMessage();
                }
            }
            Transform parent = m_Transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(m_Transform);
                m_Transform.m_Parent = null;
                parent.SendChildrenChanged();
            }
            foreach (GameObject gameObject in tree)
            {
                foreach (Component component in gameObject.m_Components)
                {
                    component.m_IsDestroyed = true;
                    PlayerLoop.Unregister(component);
                }
                gameObject.m_IsDestroyed = true;
                PlayerLoop.Unregister(gameObject);
            }
        }

        private void CollectTree(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.CollectTree(tree);
            }
        }
    }
}
