// Stand-in for the engine's native player loop (UnityEngine): object registry, message dispatch by name, frame phases and deferred destruction.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Registry of live objects and the phases of a frame; driven by <see cref="EngineHost"/>.</summary>
    internal static class PlayerLoop
    {
        private const BindingFlags MessageFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly ConcurrentDictionary<(Type, string), MethodInfo> s_Methods = new ConcurrentDictionary<(Type, string), MethodInfo>();
        private static List<GameObject> s_GameObjects = new List<GameObject>();
        private static List<Component> s_Components = new List<Component>();
        private static List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        private static List<(Object target, double due)> s_PendingDestroys = new List<(Object, double)>();
        private static bool s_Quitting;
        private static bool s_Dirty;
        private static bool s_Quit;

        internal static bool HasQuit => s_Quit;

        internal static void Register(GameObject gameObject)
        {
            s_GameObjects.Add(gameObject);
        }

        /// <summary>Destroyed objects are dropped from the lists lazily (see <see cref="Compact"/>).</summary>
        internal static void Unregister(GameObject gameObject)
        {
            s_Dirty = true;
        }

        internal static void Register(Component component)
        {
            s_Components.Add(component);
        }

        internal static void Unregister(Component component)
        {
            s_Dirty = true;
        }

        internal static void Register(ScriptableObject scriptableObject)
        {
            s_ScriptableObjects.Add(scriptableObject);
        }

        internal static void Unregister(ScriptableObject scriptableObject)
        {
            s_ScriptableObjects.Remove(scriptableObject);
        }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            Compact();
            return s_GameObjects.ToArray();
        }

        /// <summary>Drops destroyed objects from the registry lists.</summary>
        private static void Compact()
        {
            if (!s_Dirty)
            {
                return;
            }
            s_Dirty = false;
            s_GameObjects.RemoveAll(gameObject => gameObject.m_IsDestroyed);
            s_Components.RemoveAll(component => component.m_IsDestroyed);
        }

        internal static int RootIndex(Transform transform)
        {
            Compact();
            int index = 0;
            foreach (GameObject gameObject in s_GameObjects)
            {
                if (gameObject.transform == transform)
                {
                    return index;
                }
                if (gameObject.transform.m_Parent == null)
                {
                    index++;
                }
            }
            return -1;
        }

        /// <summary>Live objects of the type (game objects, components on active objects, scriptable objects).</summary>
        internal static IEnumerable<Object> FindObjects(Type type, bool firstOnly)
        {
            Compact();
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                foreach (GameObject gameObject in s_GameObjects.ToArray())
                {
                    if (!gameObject.m_IsDestroyed && gameObject.activeInHierarchy)
                    {
                        yield return gameObject;
                    }
                }
            }
            foreach (Component component in s_Components.ToArray())
            {
                if (!component.m_IsDestroyed && type.IsInstanceOfType(component) && component.m_GameObject.activeInHierarchy)
                {
                    yield return component;
                }
            }
            foreach (ScriptableObject scriptableObject in s_ScriptableObjects.ToArray())
            {
                if (!scriptableObject.m_IsDestroyed && type.IsInstanceOfType(scriptableObject))
                {
                    yield return scriptableObject;
                }
            }
        }

        /// <summary>The parameterless instance method of that name on the type or a base type (the most derived wins).</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            return s_Methods.GetOrAdd((type, name), key =>
            {
                for (Type current = key.Item1; current != null && current != typeof(Object); current = current.BaseType)
                {
                    foreach (MethodInfo method in current.GetMethods(MessageFlags))
                    {
                        // Only parameterless methods are found, so a message that takes an
                        // argument is never called here. Unity does call such messages, for
                        // example OnCollisionEnter(Collision).
                        if (method.Name == key.Item2 && !method.IsGenericMethodDefinition && method.GetParameters().Length == 0)
                        {
                            return method;
                        }
                    }
                }
                return null;
            });
        }

        /// <summary>Calls the message on the object if it has it; exceptions are logged. An IEnumerator Start runs as a coroutine.</summary>
        internal static void SendMessage(Object target, string name)
        {
            MethodInfo method = FindMessage(target.GetType(), name);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (result is IEnumerator routine && target is MonoBehaviour behaviour && name == "Start")
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (Exception exception)
            {
                Debug.LogException(exception, target);
            }
        }

        /// <summary>Sends a message to the awoken components of a game object.</summary>
        internal static void SendMessageToObject(GameObject gameObject, string name)
        {
            if (gameObject == null)
            {
                return;
            }
            foreach (Component component in gameObject.m_Components.ToArray())
            {
                if (component.m_Awoken && !component.m_IsDestroyed)
                {
                    SendMessage(component, name);
                }
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            s_PendingDestroys.Add((target, Time.timeAsDouble + Math.Max(0f, delay)));
        }

        /// <summary>Runs one frame. Returns false once the application has quit.</summary>
        internal static bool Step(float deltaTime)
        {
            if (s_Quit)
            {
                return false;
            }
            if (Application.s_QuitRequested)
            {
                Quit();
                return false;
            }
            Time.Advance(deltaTime);
            Input.BeginFrame();
            Compact();

            // No FixedUpdate message is sent in this frame. Unity calls FixedUpdate on behaviours
            // as part of its player loop.
            Component[] components = s_Components.ToArray();
            foreach (Component component in components)
            {
                if (!component.m_Started && component.m_Live && !component.m_IsDestroyed)
                {
                    component.m_Started = true;
                    SendMessage(component, "Start");
                }
            }
            foreach (Component component in components)
            {
                if (component.m_Started && component.m_Live && !component.m_IsDestroyed)
                {
                    SendMessage(component, "Update");
                }
            }
            Coroutines.ResumeAfterUpdate();
            foreach (Component component in components)
            {
                if (component.m_Started && component.m_Live && !component.m_IsDestroyed)
                {
                    SendMessage(component, "LateUpdate");
                }
            }
            foreach (Component component in components)
            {
                // OnGUI is sent once per frame here. Unity calls it once per GUI event, so usually
                // several times a frame, for at least layout and repaint.
                if (component.m_Started && component.m_Live && !component.m_IsDestroyed)
                {
                    SendMessage(component, "OnGUI");
                }
            }

            Coroutines.ResumeAtEndOfFrame();
            ProcessDestroys();
            EngineHost.RaiseEndOfFrame();

            if (Application.s_QuitRequested)
            {
                Quit();
                return false;
            }
            return true;
        }

        private static void ProcessDestroys()
        {
            for (int pass = 0; pass < 100 && s_PendingDestroys.Count > 0; pass++)
            {
                double now = Time.timeAsDouble;
                List<(Object target, double due)> due = s_PendingDestroys.FindAll(entry => entry.due <= now);
                if (due.Count == 0)
                {
                    return;
                }
                s_PendingDestroys.RemoveAll(entry => entry.due <= now);
                foreach ((Object target, double _) in due)
                {
                    if (target)
                    {
                        target.DestroyNow();
                    }
                }
            }
        }

        /// <summary>Quits: Application.quitting, OnApplicationQuit on live behaviours, prefs saved, then every object unloaded.</summary>
        internal static void Quit()
        {
            if (s_Quit || s_Quitting)
            {
                return;
            }
            s_Quitting = true;
            Application.RaiseQuitting();
            foreach (Component component in s_Components.ToArray())
            {
                if (component.m_Live && !component.m_IsDestroyed)
                {
                    SendMessage(component, "OnApplicationQuit");
                }
            }
            foreach (ScriptableObject scriptableObject in s_ScriptableObjects.ToArray())
            {
                if (!scriptableObject.m_IsDestroyed)
                {
                    SendMessage(scriptableObject, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
            DestroyAll();
            s_Quit = true;
            s_Quitting = false;
        }

        /// <summary>Destroys every game object (root first) and scriptable object now.</summary>
        internal static void DestroyAll()
        {
            foreach (GameObject gameObject in s_GameObjects.ToArray())
            {
                if (!gameObject.m_IsDestroyed && gameObject.transform.m_Parent == null)
                {
                    gameObject.DestroyNow();
                }
            }
            foreach (GameObject gameObject in s_GameObjects.ToArray())
            {
                gameObject.DestroyNow();
            }
            foreach (ScriptableObject scriptableObject in s_ScriptableObjects.ToArray())
            {
                scriptableObject.DestroyNow();
            }
            s_PendingDestroys.Clear();
        }

        internal static void Reset()
        {
            s_Quit = false;
            s_Quitting = false;
            DestroyAll();
            Coroutines.Reset();
            s_GameObjects = new List<GameObject>();
            s_Components = new List<Component>();
            s_ScriptableObjects = new List<ScriptableObject>();
            s_PendingDestroys = new List<(Object, double)>();
        }
    }
}
