// Stand-in for the engine's object cloning behind Instantiate (UnityEngine): copies a game object tree with its components and remaps references inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

// The serialization flags ([Serializable], [NonSerialized]) are what the engine's serializer honours.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    /// <summary>
    /// Clones objects for Instantiate. A game object tree is rebuilt with new components whose fields are copied by
    /// reflection (public and private, base classes included; readonly, [NonSerialized] and delegate fields keep the
    /// new component's own values). References to objects of the cloned tree point to their clones; arrays, lists,
    /// dictionaries, hash sets and [Serializable] plain objects are copied; other objects are shared. Awake/OnEnable run once the whole tree is built and parented.
    /// </summary>
    internal static class ObjectCloner
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const string CloneSuffix = "(Clone)";

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                return ClonePlainObject(original);
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component source, Component clone)> components = new List<(Component, Component)>();
            GameObject cloneRoot = CloneTree(sourceRoot, map, components);
            cloneRoot.name = sourceRoot.name + CloneSuffix;
            foreach ((Component source, Component clone) in components)
            {
                CopyFields(source, clone, map);
            }

            Transform sourceTransform = sourceRoot.transform;
            Transform cloneTransform = cloneRoot.transform;
            if (parent != null && !parent.m_IsDestroyed)
            {
                cloneTransform.m_Parent = parent;
                parent.m_Children.Add(cloneTransform);
            }
            if (position.HasValue)
            {
                cloneTransform.rotation = rotation ?? Quaternion.identity;
                cloneTransform.position = position.Value;
            }
            else if (worldPositionStays && cloneTransform.m_Parent != null)
            {
                Vector3 parentScale = cloneTransform.m_Parent.lossyScale;
                Vector3 worldScale = sourceTransform.lossyScale;
                cloneTransform.localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
                cloneTransform.rotation = sourceTransform.rotation;
                cloneTransform.position = sourceTransform.position;
            }

            foreach (object clone in map.Values)
            {
                if (clone is GameObject gameObject)
                {
                    gameObject.m_Constructing = false;
                }
            }
            cloneRoot.RefreshHierarchy();
            if (cloneTransform.m_Parent != null)
            {
                cloneTransform.m_Parent.SendChildrenChanged();
                cloneTransform.OnParentRectChanged();
            }
            return (Object)map[original];
        }

        private static float Divide(float value, float by)
        {
            return by == 0f ? value : value / by;
        }

        /// <summary>Builds the clone tree (inert until activated) and records the component pairs.</summary>
        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> components)
        {
            Transform sourceTransform = source.transform;
            GameObject clone = new GameObject(source.name, sourceTransform is RectTransform, true);
            clone.SetActiveSilently(source.activeSelf);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.hideFlags = source.hideFlags;
            map[source] = clone;

            Transform cloneTransform = clone.transform;
            map[sourceTransform] = cloneTransform;
            cloneTransform.m_LocalRotation = sourceTransform.m_LocalRotation;
            cloneTransform.m_LocalScale = sourceTransform.m_LocalScale;
            if (sourceTransform is RectTransform sourceRect)
            {
                ((RectTransform)cloneTransform).CopyRectFrom(sourceRect);
            }
            else
            {
                cloneTransform.m_LocalPosition = sourceTransform.m_LocalPosition;
            }
            cloneTransform.hasChanged = true;

            foreach (Component component in source.m_Components)
            {
                if (component is Transform || component.m_IsDestroyed)
                {
                    continue;
                }
                Component cloneComponent = CreateComponent(component);
                if (cloneComponent == null)
                {
                    continue;
                }
                cloneComponent.m_GameObject = clone;
                if (component is Behaviour behaviour)
                {
                    ((Behaviour)cloneComponent).SetEnabledSilently(behaviour.enabled);
                }
                clone.m_Components.Add(cloneComponent);
                PlayerLoop.Register(cloneComponent);
                map[component] = cloneComponent;
                components.Add((component, cloneComponent));
            }

            foreach (Transform child in sourceTransform.m_Children)
            {
                GameObject childClone = CloneTree(child.gameObject, map, components);
                childClone.transform.m_Parent = cloneTransform;
                cloneTransform.m_Children.Add(childClone.transform);
            }
            return clone;
        }

        private static Component CreateComponent(Component source)
        {
            Type type = source.GetType();
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                Component copy = (Component)source.ShallowCopy();
                copy.m_Awoken = false;
                copy.m_Started = false;
                copy.m_Live = false;
                return copy;
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception);
                return null;
            }
        }

        /// <summary>Clones an object that is not part of a game object (scriptable object, asset).</summary>
        private static Object ClonePlainObject(Object original)
        {
            Object copy = original.ShallowCopy();
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            for (Type type = original.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(FieldFlags))
                {
                    object value = field.GetValue(copy);
                    if (value is Array || IsList(value))
                    {
                        field.SetValue(copy, CloneValue(value, map));
                    }
                }
            }
            copy.name = original.name + CloneSuffix;
            if (copy is ScriptableObject scriptableObject)
            {
                scriptableObject.Activate();
            }
            return copy;
        }

        /// <summary>Copies the fields declared below the engine's core classes.</summary>
        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != null && !IsCoreType(type); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(FieldFlags))
                {
                    // All fields of the script's own classes are copied here, private ones
                    // included, with or without [SerializeField]. Unity's Instantiate copies only
                    // what its serializer handles (public or [SerializeField] fields), so in Unity
                    // an unmarked private field of the clone keeps its own initial value.
                    if (field.IsInitOnly || (field.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    field.SetValue(target, CloneValue(field.GetValue(source), map));
                }
            }
        }

        private static bool IsCoreType(Type type)
        {
            return type == typeof(object) || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
                || type == typeof(MonoBehaviour) || type == typeof(Transform) || type == typeof(RectTransform)
                || type == typeof(GameObject) || type == typeof(ScriptableObject);
        }

        private static bool IsList(object value)
        {
            return value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>);
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object engineObject)
            {
                return map.TryGetValue(engineObject, out object clone) ? clone : value;
            }
            // A plain object reached twice through the map comes back as the same copy, so shared
            // references stay shared inside the clone. Unity's serializer, without
            // [SerializeReference], gives each reference its own copy.
            if (map.TryGetValue(value, out object existing))
            {
                return existing;
            }
            if (value is Array array)
            {
                if (array.Rank != 1)
                {
                    // Multidimensional arrays are shallow-copied here. Unity's serializer does not
                    // serialize them, so in Unity the clone's field keeps its own initial value.
                    return array.Clone();
                }
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (IsList(value))
            {
                IList source = (IList)value;
                IList copy = (IList)Activator.CreateInstance(value.GetType(), source.Count);
                map[value] = copy;
                foreach (object item in source)
                {
                    copy.Add(CloneValue(item, map));
                }
                return copy;
            }
            Type type = value.GetType();
            // Dictionaries and hash sets are copied through their copy constructor, and their
            // entries are not remapped to clones. Unity's serializer does not handle these types,
            // so in Unity the clone's field keeps its own initial value.
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Dictionary<,>) || type.GetGenericTypeDefinition() == typeof(HashSet<>)))
            {
                object copy = Activator.CreateInstance(type, value);
                map[value] = copy;
                return copy;
            }
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && !(value is Delegate) && !IsSystemType(type))
            {
                object copy = CreatePlain(type);
                map[value] = copy;
                for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
                {
                    foreach (FieldInfo field in current.GetFields(FieldFlags))
                    {
                        if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(field.FieldType))
                        {
                            continue;
                        }
                        field.SetValue(copy, CloneValue(field.GetValue(value), map));
                    }
                }
                return copy;
            }
            return value;
        }

        private static bool IsSystemType(Type type)
        {
            string ns = type.Namespace;
            return ns != null && (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal));
        }

        private static object CreatePlain(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                try
                {
                    return Activator.CreateInstance(type, true);
                }
                catch (TargetInvocationException)
                {
                }
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
