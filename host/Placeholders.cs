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
        /// instance; other slots get a blank object. For a component's prefab slot, the components
        /// that its prefab carries besides.
        /// </summary>
        public static readonly Dictionary<string, Type[]> GameObjectSlots = new Dictionary<string, Type[]>();

        /// <summary>
        /// The GameObject slots of <see cref="GameObjectSlots"/> that are parts of their owner, a
        /// child of it, not a prefab: a template that the code reads in place then copies, or a
        /// part that it shows and hides.
        /// </summary>
        public static readonly HashSet<string> Parts = new HashSet<string>();

        /// <summary>
        /// Children of a slot ("Type.field"), one per component: the parts of a screen that the code
        /// shows and hides as a whole, or the items that it lists (a colour picker's swatches).
        /// </summary>
        public static readonly Dictionary<string, Type[]> Children = new Dictionary<string, Type[]>();

        /// <summary>
        /// Slots ("Type.field") whose object starts inactive: the code activates it itself.
        /// </summary>
        public static readonly HashSet<string> Inactive = new HashSet<string>();

        /// <summary>
        /// The elements of array slots ("Type.field") that the code indexes by an enum without
        /// marking the array (one per name), as an array attribute gives them.
        /// </summary>
        public static readonly Dictionary<string, string[]> ArrayNames = new Dictionary<string, string[]>();

        /// <summary>
        /// What the object of a component of the type carries beyond its fields, as the code looks
        /// it up; run each time the component is filled.
        /// </summary>
        public static readonly Dictionary<Type, Action<Component>> Setups = new Dictionary<Type, Action<Component>>();

        /// <summary>
        /// Slots ("Type.field") whose object sits in a row of its own under its owner: the code
        /// shows and hides that row, its parent.
        /// </summary>
        public static readonly HashSet<string> InRow = new HashSet<string>();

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
            prefab = Add(gameObject, type);
            s_Prefabs[type] = prefab;
            FillAll(gameObject, depth + 1);
            return prefab;
        }

        /// <summary>
        /// A blank prefab object carrying the components, their fields filled.
        /// </summary>
        public static GameObject PrefabObject(string name, params Type[] components) => Carrying(PrefabRoot, name, components);

        /// <summary>
        /// A blank object under the parent carrying the components, their fields filled.
        /// </summary>
        public static GameObject Carrying(Transform parent, string name, params Type[] components)
        {
            var gameObject = new GameObject(name, typeof(RectTransform));
            gameObject.transform.SetParent(parent, false);
            foreach (var type in components)
                if (IsEngineType(type) && !gameObject.GetComponent(type))
                    Widget(Add(gameObject, type));
                else
                    Add(gameObject, type);
            FillAll(gameObject, 1);
            return gameObject;
        }

        /// <summary>
        /// Fills the program's components of the object, those added for a RequireComponent too.
        /// </summary>
        private static void FillAll(GameObject gameObject, int depth)
        {
            foreach (var component in gameObject.GetComponents<Component>())
            {
                Widget(component);
                if (!IsEngineType(component.GetType()))
                    Fill(component, depth);
                if (Setups.TryGetValue(component.GetType(), out var setup))
                    setup(component);
            }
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
        public static void Fill(Component component, int depth = 0) => Fill(component, component, depth);

        /// <summary>
        /// Fills the null serialized fields of the target, the component or one of its serializable
        /// classes (which the engine's serializer always creates).
        /// </summary>
        private static void Fill(Component component, object target, int depth)
        {
            if (depth > MAX_DEPTH)
                return;

            foreach (var field in SerializedFields(target.GetType()))
            {
                var value = field.GetValue(target);
                var names = field.GetCustomAttribute<ArrayAttribute>()?.Names ?? (ArrayNames.TryGetValue(field.DeclaringType.Name + "." + field.Name, out var listed) ? listed : null);
                // The serializer never leaves an array or a list null: empty, or one per name.
                if (value == null && (field.FieldType.IsArray || field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    field.SetValue(target, value = field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), names?.Length ?? 0) : Activator.CreateInstance(field.FieldType));
                if (value is Array array && names != null)
                {
                    for (var i = 0; i < array.Length; i++)
                        if (IsSerializableClass(field.FieldType.GetElementType()))
                        {
                            // An element of a serializable class is created by the serializer too.
                            array.SetValue(array.GetValue(i) ?? Activator.CreateInstance(field.FieldType.GetElementType()), i);
                            Fill(component, array.GetValue(i), depth + 1);
                        }
                        else if (IsMissing(array.GetValue(i)))
                        {
                            array.SetValue(Create(component, field.FieldType.GetElementType(), field.Name + "." + names[i], field, depth), i);
                            if (Inactive.Contains(field.DeclaringType.Name + "." + field.Name))
                                (array.GetValue(i) as GameObject)?.SetActive(false);
                        }
                }
                else if (IsMissing(value))
                {
                    var created = IsSerializableClass(field.FieldType) ? Activator.CreateInstance(field.FieldType) : Create(component, field.FieldType, field.Name, field, depth);
                    if (created != null)
                        field.SetValue(target, created);
                    if (Inactive.Contains(field.DeclaringType.Name + "." + field.Name))
                        (created as Component)?.gameObject.SetActive(false);
                    if (IsSerializableClass(field.FieldType))
                        Fill(component, created, depth + 1);
                }
                else if (IsSerializableClass(field.FieldType))
                    Fill(component, value, depth + 1);
            }
        }

        private static bool IsSerializableClass(Type type) => type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
            && type.Assembly != typeof(object).Assembly && !IsEngineType(type) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;

        private static bool IsMissing(object value) => value == null || value is Object o && !o;

        private static object Create(Component owner, Type type, string name, FieldInfo field, int depth)
        {
            if (type == typeof(GameObject))
            {
                var key = field.DeclaringType.Name + "." + name;
                if (GameObjectSlots.TryGetValue(key, out var components))
                {
                    var slot = Carrying(Parts.Contains(key) ? owner.transform : PrefabRoot, name, components);
                    foreach (var part in Children.TryGetValue(key, out var parts) ? parts : Type.EmptyTypes)
                        Carrying(slot.transform, part.Name, new[] { part });
                    return slot;
                }
                // A prefab slot named after the component it carries, e.g. m_ProjectItemPrefab.
                var named = name.StartsWith("m_") && name.EndsWith("Prefab")
                    ? owner.GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == name.Substring(2, name.Length - 8) && typeof(Component).IsAssignableFrom(t))
                    : null;
                return named != null ? PrefabObject(name, named) : Child(owner, name).gameObject;
            }

            if (!typeof(Component).IsAssignableFrom(type))
                return Asset(type);

            if (!IsEngineType(type) && name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) < 0 && Linked(owner, type, depth) is { } linked)
                return linked;

            type = Concrete(type);
            if (type == null)
                return null;

            if (!IsEngineType(type) && name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0)
                return GameObjectSlots.TryGetValue(field.DeclaringType.Name + "." + name, out var others)
                    ? Carrying(PrefabRoot, name, others.Prepend(type).ToArray()).GetComponent(type)
                    : Prefab(type, depth);

            // An engine widget's prefab slot gets a blank prefab, not a child of its owner.
            var child = Child(name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 ? PrefabRoot
                : InRow.Contains(field.DeclaringType.Name + "." + name) ? Child(owner, name + "Row") : owner, name);
            var component = type == typeof(Transform) || type == typeof(RectTransform) ? child : Add(child.gameObject, type);
            if (!IsEngineType(type))
                FillAll(component.gameObject, depth + 1);
            if (IsEngineType(type) || component is Slider)
                Widget(component);
            foreach (var part in Children.TryGetValue(field.DeclaringType.Name + "." + name, out var parts) ? parts : Type.EmptyTypes)
                Carrying(component.transform, part.Name, new[] { part });
            return component;
        }

        /// <summary>
        /// Gives an engine widget the parts that the engine's menu makes with it, unless it has them.
        /// </summary>
        private static void Widget(Component component)
        {
            if (component is ScrollRect scrollRect && !scrollRect.content)
            {
                scrollRect.viewport = (RectTransform)Child(scrollRect, "Viewport");
                scrollRect.content = (RectTransform)Child(scrollRect, "Content");
            }
            else if (component is Slider slider && !slider.handleRect)
            {
                slider.handleRect = (RectTransform)Child(slider, "Handle");
                slider.handleRect.sizeDelta = new Vector2(20f, 0f);
                slider.fillRect = (RectTransform)Add(Child(slider, "Fill").gameObject, typeof(Image)).transform;
            }
            else if (component is Button button && !button.targetGraphic)
            {
                // Its image, and its label below it.
                button.targetGraphic = button.GetComponent<Graphic>() ?? (Graphic)Add(button.gameObject, typeof(Image));
                Add(Child(button, "Text").gameObject, typeof(Text));
            }
        }

        /// <summary>
        /// The component that a reference of the program's type means where its owner sits: one on
        /// the owner's object or a parent (a handle's range), else a sibling, else the sibling that
        /// the parent holds (the other handle), made now if the parent has none yet; null when there
        /// is none.
        /// </summary>
        private static Component Linked(Component owner, Type type, int depth)
        {
            for (var transform = owner.transform; transform; transform = transform.parent)
                foreach (var component in transform.GetComponents(type))
                    if (component != owner)
                        return component;

            var parent = owner.transform.parent;
            foreach (Transform sibling in parent ? parent : owner.transform)
                if (sibling != owner.transform && sibling.GetComponent(type) is { } near)
                    return near;
            foreach (var holder in parent ? parent.GetComponents<Component>() : Array.Empty<Component>())
                foreach (var field in IsEngineType(holder.GetType()) ? Enumerable.Empty<FieldInfo>() : SerializedFields(holder.GetType()))
                {
                    // The holder's slot of the owner's own kind is the owner's, not the sibling's.
                    if (!type.IsAssignableFrom(field.FieldType) || field.FieldType.IsInstanceOfType(owner) || field.GetValue(holder) is Component held && held == owner)
                        continue;
                    if (IsMissing(field.GetValue(holder)))
                        field.SetValue(holder, Create(holder, field.FieldType, field.Name, field, depth));
                    return (Component)field.GetValue(holder);
                }
            return null;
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

        /// <summary>
        /// Adds the component unless the object has one. A saved object holds what its components
        /// require: each abstract component that it requires, which the engine can't add, is there
        /// as its plainest concrete kind, restored as saved before the component, then given what
        /// it requires in turn.
        /// </summary>
        private static Component Add(GameObject gameObject, Type type)
        {
            var saved = new List<Type>();
            foreach (var required in Requirements(type))
                if (required.IsAbstract && !gameObject.GetComponent(required) && Concrete(required, type) is { } kind)
                {
                    EngineHost.AddSavedComponent(gameObject, kind);
                    saved.Add(kind);
                }
            var component = gameObject.GetComponent(type) ?? gameObject.AddComponent(type);
            foreach (var kind in saved)
                foreach (var required in Requirements(kind))
                    if (!gameObject.GetComponent(required))
                        Add(gameObject, Concrete(required, kind));
            // A selectable of the program (a range tile, a handle) is drawn by an image.
            if (component is Selectable selectable && !IsEngineType(type) && !selectable.targetGraphic)
                selectable.targetGraphic = (Graphic)Add(gameObject, typeof(Image));
            return component;
        }

        private static IEnumerable<Type> Requirements(Type type) =>
            type.GetCustomAttributes<RequireComponent>(true).SelectMany(require => new[] { require.m_Type0, require.m_Type1, require.m_Type2 }).Where(required => required != null);

        private static bool IsEngineType(Type type) => type.Assembly == typeof(Object).Assembly || type.Assembly == typeof(Button).Assembly;

        /// <summary>
        /// The type a blank object can carry for the field: abstract widgets become their plainest
        /// kind, abstract program components the kind named like their user (a HorizontalAxisWidget
        /// gets the LineHorizontalAxisDrawer), else the first by name.
        /// </summary>
        private static Type Concrete(Type type, Type user = null)
        {
            if (!type.IsAbstract)
                return type;
            if (type.IsAssignableFrom(typeof(Image)))
                return typeof(Image);
            if (type.IsAssignableFrom(typeof(Button)))
                return typeof(Button);
            var userName = user?.Name.Replace("Widget", "") ?? "\0";
            return type.Assembly.GetTypes()
                .Where(t => !t.IsAbstract && !t.ContainsGenericParameters && type.IsAssignableFrom(t) && typeof(Component).IsAssignableFrom(t))
                .OrderBy(t => t.Name.Contains(userName) ? 0 : 1).ThenBy(t => t.Name)
                .FirstOrDefault();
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
