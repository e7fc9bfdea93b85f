using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Missing art is a blank placeholder: builds blank objects for the scene's prefabs and fills
    /// the null serialized fields that the scene would have set, engine widgets with blank
    /// children, prefab fields with nested placeholders of the field's type. Prefabs are kept under
    /// an inactive root, so they stay inert until instantiated.
    /// </summary>
    public static class Placeholders
    {
        private const int MAX_DEPTH = 6;

        private static GameObject s_PrefabRoot;
        private static readonly Dictionary<Type, Component> s_Prefabs = new Dictionary<Type, Component>();

        /// <summary>
        /// The components that each GameObject-typed slot carries, keyed by "Type.field" (and
        /// ".Name" for an element of an enum-indexed array), as the code looks them up on the
        /// instance; other slots get a blank object.
        /// </summary>
        public static readonly Dictionary<string, Type[]> GameObjectSlots = new Dictionary<string, Type[]>();

        public static Transform PrefabRoot
        {
            get
            {
                if (!s_PrefabRoot)
                {
                    s_PrefabRoot = new GameObject("Prefabs");
                    s_PrefabRoot.SetActive(false);
                    s_Prefabs.Clear();
                }
                return s_PrefabRoot.transform;
            }
        }

        /// <summary>
        /// A blank prefab carrying a component of the type, its fields filled; one per type.
        /// </summary>
        public static T Prefab<T>() where T : Component => (T)Prefab(typeof(T), 0);

        private static Component Prefab(Type type, int depth)
        {
            var root = PrefabRoot;
            if (s_Prefabs.TryGetValue(type, out var prefab) && prefab)
                return prefab;

            var gameObject = new GameObject(type.Name, typeof(RectTransform));
            gameObject.transform.SetParent(root, false);
            prefab = gameObject.AddComponent(type);
            s_Prefabs[type] = prefab;
            Fill(prefab, depth + 1);
            return prefab;
        }

        /// <summary>
        /// A blank prefab object carrying the components, their fields filled.
        /// </summary>
        public static GameObject PrefabObject(string name, params Type[] components)
        {
            var gameObject = new GameObject(name, typeof(RectTransform));
            gameObject.transform.SetParent(PrefabRoot, false);
            foreach (var type in components)
                Fill(gameObject.GetComponent(type) ?? gameObject.AddComponent(type), 1);
            return gameObject;
        }

        /// <summary>
        /// Creates an inactive scene object with the component and fills its fields; the caller
        /// activates it once the scene is built.
        /// </summary>
        public static T SceneObject<T>(string name = null) where T : Component
        {
            var gameObject = new GameObject(name ?? typeof(T).Name);
            gameObject.SetActive(false);
            var component = gameObject.AddComponent<T>();
            Fill(component);
            return component;
        }

        /// <summary>
        /// Fills the null serialized fields of the component.
        /// </summary>
        public static void Fill(Component component, int depth = 0)
        {
            if (depth > MAX_DEPTH)
                return;

            foreach (var field in SerializedFields(component.GetType()))
            {
                var value = field.GetValue(component);
                var names = field.GetCustomAttribute<EnumArrayAttribute>()?.Names;
                if (value is Array array && names != null)
                {
                    for (var i = 0; i < array.Length; i++)
                        if (IsMissing(array.GetValue(i)))
                            array.SetValue(Create(component, field.FieldType.GetElementType(), field.Name + "." + names[i], field, depth), i);
                }
                else if (IsMissing(value))
                {
                    var created = Create(component, field.FieldType, field.Name, field, depth);
                    if (created != null)
                        field.SetValue(component, created);
                }
            }
        }

        private static bool IsMissing(object value) => value == null || value is Object o && !o;

        private static object Create(Component owner, Type type, string name, FieldInfo field, int depth)
        {
            if (type == typeof(GameObject))
            {
                var key = field.DeclaringType.Name + "." + name;
                if (GameObjectSlots.TryGetValue(key, out var components))
                    return PrefabObject(name, components);
                // A prefab slot named after the component it carries, e.g. m_ProjectItemPrefab.
                var named = name.StartsWith("m_") && name.EndsWith("Prefab")
                    ? owner.GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == name.Substring(2, name.Length - 8) && typeof(Component).IsAssignableFrom(t))
                    : null;
                return named != null ? PrefabObject(name, named) : Child(owner, name).gameObject;
            }

            if (!typeof(Component).IsAssignableFrom(type))
                return Asset(type);

            type = Concrete(type);
            if (type == null)
                return null;

            if (!IsEngineType(type) && name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0)
                return Prefab(type, depth);

            var child = Child(owner, name);
            var component = type == typeof(Transform) || type == typeof(RectTransform) ? child : child.gameObject.AddComponent(type);
            if (!IsEngineType(type))
                Fill(component, depth + 1);
            else if (component is ScrollRect scrollRect)
                scrollRect.content = (RectTransform)Child(scrollRect, "Content");
            return component;
        }

        /// <summary>
        /// Blank art for the asset fields: textures, sprites, materials.
        /// </summary>
        private static object Asset(Type type)
        {
            if (type == typeof(Sprite))
                return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            if (type == typeof(RenderTexture))
                return new RenderTexture(2, 2, 0);
            if (type == typeof(Texture) || type == typeof(Texture2D))
                return new Texture2D(2, 2);
            if (type == typeof(Material))
                return new Material(Shader.Find("UI/Default"));
            return null;
        }

        private static Transform Child(Component owner, string name)
        {
            var child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParent(owner.transform, false);
            return child.transform;
        }

        private static bool IsEngineType(Type type) => type.Assembly == typeof(Object).Assembly || type.Assembly == typeof(Button).Assembly;

        /// <summary>
        /// The type a blank object can carry for the field: abstract widgets become their plainest
        /// kind.
        /// </summary>
        private static Type Concrete(Type type)
        {
            if (!type.IsAbstract)
                return type;
            if (type.IsAssignableFrom(typeof(Image)))
                return typeof(Image);
            if (type.IsAssignableFrom(typeof(Button)))
                return typeof(Button);
            return null;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(MonoBehaviour) && type.Assembly != typeof(Object).Assembly && type.Assembly != typeof(Button).Assembly; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)))
                        continue;
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        yield return field;
                }
            }
        }
    }
}
