// Stand-in for the engine's Input class and Touch struct (UnityEngine): keyboard, mouse and axes fed by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Phase of a touch.</summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>A finger on a touch screen.</summary>
    public struct Touch
    {
        public int fingerId { get; }
        public Vector2 position { get; }
        public Vector2 deltaPosition { get; }
        public float deltaTime { get; }
        public int tapCount { get; }
        public TouchPhase phase { get; }
    }

    /// <summary>
    /// Input state for the current frame. Nothing is pressed unless the host feeds it through <see cref="EngineHost"/>:
    /// a key pressed before a frame is "down" during that frame only, held until released, "up" the frame after release.
    /// </summary>
    public static class Input
    {
        private static readonly object s_Lock = new object();
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_PendingUp = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static Vector3 s_MousePosition;

        /// <summary>True while the key is held.</summary>
        public static bool GetKey(KeyCode key)
        {
            lock (s_Lock)
            {
                return s_Held.Contains(key);
            }
        }

        /// <summary>True during the frame the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            lock (s_Lock)
            {
                return s_Down.Contains(key);
            }
        }

        /// <summary>True during the frame after the key was released.</summary>
        public static bool GetKeyUp(KeyCode key)
        {
            lock (s_Lock)
            {
                return s_Up.Contains(key);
            }
        }

        /// <summary>True while the mouse button (0 left, 1 right, 2 middle) is held.</summary>
        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        /// <summary>True during the frame the mouse button was pressed.</summary>
        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        /// <summary>True during the frame after the mouse button was released.</summary>
        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        /// <summary>True while any key or mouse button is held.</summary>
        public static bool anyKey
        {
            get
            {
                lock (s_Lock)
                {
                    return s_Held.Count > 0;
                }
            }
        }

        /// <summary>True during the frame any key or mouse button was pressed.</summary>
        public static bool anyKeyDown
        {
            get
            {
                lock (s_Lock)
                {
                    return s_Down.Count > 0;
                }
            }
        }

        /// <summary>Value of a virtual axis as set by the host (0 when never set).</summary>
        public static float GetAxis(string axisName)
        {
            lock (s_Lock)
            {
                return s_Axes.TryGetValue(axisName, out float value) ? value : 0f;
            }
        }

        /// <summary>Value of a virtual axis as set by the host (0 when never set).</summary>
        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        /// <summary>Mouse position in screen pixels (origin bottom left).</summary>
        public static Vector3 mousePosition
        {
            get
            {
                lock (s_Lock)
                {
                    return s_MousePosition;
                }
            }
        }

        /// <summary>Scroll of this frame; the "Mouse ScrollWheel" axis is this value times 0.1, as in the default input settings.</summary>
        public static Vector2 mouseScrollDelta => new Vector2(0f, GetAxis("Mouse ScrollWheel") * 10f);

        /// <summary>True: a mouse is assumed.</summary>
        public static bool mousePresent => true;

        /// <summary>Number of touches: always 0 (no touch screen).</summary>
        public static int touchCount => 0;

        /// <summary>A touch by index; there are none here.</summary>
        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        internal static void Press(KeyCode key)
        {
            lock (s_Lock)
            {
                if (s_Held.Add(key))
                {
                    s_PendingDown.Add(key);
                }
            }
        }

        internal static void Release(KeyCode key)
        {
            lock (s_Lock)
            {
                if (s_Held.Remove(key))
                {
                    s_PendingUp.Add(key);
                }
            }
        }

        internal static void SetAxis(string name, float value)
        {
            lock (s_Lock)
            {
                s_Axes[name] = value;
            }
        }

        internal static void SetMousePosition(Vector3 position)
        {
            lock (s_Lock)
            {
                s_MousePosition = position;
            }
        }

        /// <summary>Starts a frame: the pending presses and releases become this frame's down and up sets.</summary>
        internal static void BeginFrame()
        {
            lock (s_Lock)
            {
                s_Down = new HashSet<KeyCode>(s_PendingDown);
                s_Up = new HashSet<KeyCode>(s_PendingUp);
                s_PendingDown.Clear();
                s_PendingUp.Clear();
            }
        }

        internal static void Reset()
        {
            lock (s_Lock)
            {
                s_Held.Clear();
                s_PendingDown.Clear();
                s_PendingUp.Clear();
                s_Down = new HashSet<KeyCode>();
                s_Up = new HashSet<KeyCode>();
                s_Axes.Clear();
                s_MousePosition = Vector3.zero;
            }
        }
    }
}
