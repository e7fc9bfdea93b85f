// Stand-in for the engine's base Object class (UnityEngine): fake null, names, instance ids, Destroy, Instantiate and the Find functions.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    /// <summary>Bit mask that controls object destruction, saving and visibility in the editor.</summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    /// <summary>
    /// Base class of every engine object. A destroyed object compares equal to null and converts to false,
    /// while the managed reference stays valid.
    /// </summary>
    public class Object
    {
        private static int s_LastInstanceId;

        private int m_InstanceId = Interlocked.Decrement(ref s_LastInstanceId);
        private string m_Name = string.Empty;
        private HideFlags m_HideFlags;
        internal bool m_IsDestroyed;

        /// <summary>The name of the object. Components share the name of their game object.</summary>
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        /// <summary>Editor visibility and save flags; kept as data.</summary>
        public HideFlags hideFlags
        {
            get { return m_HideFlags; }
            set { m_HideFlags = value; }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value ?? string.Empty;
        }

        /// <summary>Unique id of the object for this run (negative, as for objects created at run time).</summary>
        public int GetInstanceID()
        {
            return m_InstanceId;
        }

        /// <summary>A field-by-field copy with its own instance id (used by Instantiate for plain objects).</summary>
        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceId = Interlocked.Decrement(ref s_LastInstanceId);
            copy.m_IsDestroyed = false;
            return copy;
        }

        /// <summary>True while the object has not been destroyed.</summary>
        internal bool IsAlive => !m_IsDestroyed;

        /// <summary>Destroys the object now; overridden by game objects, components and scriptable objects.</summary>
        internal virtual void DestroyNow()
        {
            m_IsDestroyed = true;
        }

        public override string ToString()
        {
            return m_IsDestroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (otherObject == null && other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, otherObject);
        }

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = ReferenceEquals(lhs, null);
            bool rhsNull = ReferenceEquals(rhs, null);
            if (lhsNull && rhsNull)
            {
                return true;
            }
            if (rhsNull)
            {
                return lhs.m_IsDestroyed;
            }
            if (lhsNull)
            {
                return rhs.m_IsDestroyed;
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.m_IsDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        /// <summary>Destroys the object at the end of the current frame (or after <paramref name="t"/> seconds of game time).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj == null)
            {
                return;
            }
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Destroys the object at once: OnDisable and OnDestroy run before this returns.</summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (obj == null)
            {
                return;
            }
            obj.DestroyNow();
        }

        /// <summary>Destroys the object at once: OnDisable and OnDestroy run before this returns.</summary>
        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        /// <summary>Keeps the object across scene loads; there is a single scene here, so nothing to do.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>Clones the object; a game object or component clones its whole game object tree.</summary>
        public static Object Instantiate(Object original)
        {
            return ObjectCloner.Clone(original, null, false, null, null);
        }

        /// <summary>Clones the object under <paramref name="parent"/>, keeping the original's local placement.</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            return ObjectCloner.Clone(original, parent, false, null, null);
        }

        /// <summary>Clones the object under <paramref name="parent"/>; with <paramref name="instantiateInWorldSpace"/> the world placement is kept.</summary>
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return ObjectCloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        }

        /// <summary>Clones the object at a world position and rotation.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ObjectCloner.Clone(original, null, true, position, rotation);
        }

        /// <summary>Clones the object under <paramref name="parent"/> at a world position and rotation.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return ObjectCloner.Clone(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        /// <summary>First live object of the type (derived types and interfaces included) on an active game object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>All live objects of the type on active game objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object found in PlayerLoop.FindObjects(typeof(T), false))
            {
                result.Add((T)found);
            }
            return result.ToArray();
        }

        /// <summary>First live object of the type on an active game object.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object found in PlayerLoop.FindObjects(type, true))
            {
                return found;
            }
            return null;
        }

        /// <summary>All live objects of the type on active game objects.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Object>(PlayerLoop.FindObjects(type, false)).ToArray();
        }
    }
}
