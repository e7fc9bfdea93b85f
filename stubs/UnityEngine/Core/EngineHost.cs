// Stand-in for the engine's native player (UnityEngine): the host-facing control of the player loop, input, paths and log.
using System;
using System.Threading;

namespace UnityEngine
{
    /// <summary>Stand-in only: what the engine's native player does, driven by the host program and tests.</summary>
    public static class EngineHost
    {
        private static int s_ErrorCount;
        private static int s_ExceptionCount;

        /// <summary>Raised after the frame's end-of-frame coroutines and deferred destroys.</summary>
        public static event Action EndOfFrame;

        /// <summary>Raised for every Debug log message, from any thread (type and text; exceptions as ToString()).</summary>
        public static event Action<LogType, string> LogMessage;

        /// <summary>Whether log messages are echoed to the console (default true).</summary>
        public static bool LogToConsole { get; set; } = true;

        /// <summary>Number of errors and failed asserts logged since start or the last <see cref="Reset"/>.</summary>
        public static int ErrorCount => Volatile.Read(ref s_ErrorCount);

        /// <summary>Number of exceptions logged since start or the last <see cref="Reset"/>.</summary>
        public static int ExceptionCount => Volatile.Read(ref s_ExceptionCount);

        /// <summary>Sets Application.dataPath (streamingAssetsPath = dataPath/StreamingAssets, Resources under dataPath/Resources) and persistentDataPath.</summary>
        public static void SetPaths(string dataPath, string persistentDataPath)
        {
            Application.SetPaths(dataPath, persistentDataPath);
        }

        /// <summary>Runs one frame; false when Application.Quit() was called (during this frame or before).</summary>
        public static bool Step(float deltaTime = 1f / 60f)
        {
            return PlayerLoop.Step(deltaTime);
        }

        /// <summary>Runs frames until Quit, or <paramref name="frames"/> frames; returns the frames run.</summary>
        public static int Run(int frames = -1, float deltaTime = 1f / 60f)
        {
            int start = Time.frameCount;
            while (frames < 0 || Time.frameCount - start < frames)
            {
                if (!Step(deltaTime))
                {
                    break;
                }
            }
            return Time.frameCount - start;
        }

        /// <summary>Tests: destroys every object immediately and resets time, quitting, input, resources, prefs cache and counters.</summary>
        public static void Reset()
        {
            PlayerLoop.Reset();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Screen.SetSize(Screen.DefaultWidth, Screen.DefaultHeight);
            Resources.Reset();
            PlayerPrefs.Unload();
            Interlocked.Exchange(ref s_ErrorCount, 0);
            Interlocked.Exchange(ref s_ExceptionCount, 0);
        }

        /// <summary>Presses a key: GetKeyDown during the next frame, GetKey until released.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        /// <summary>Releases a key: GetKeyUp during the next frame.</summary>
        public static void ReleaseKey(KeyCode key)
        {
            Input.Release(key);
        }

        /// <summary>Presses or releases a mouse button (0 left, 1 right, 2 middle).</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (down)
            {
                Input.Press(KeyCode.Mouse0 + button);
            }
            else
            {
                Input.Release(KeyCode.Mouse0 + button);
            }
        }

        /// <summary>Sets Input.mousePosition (screen pixels, origin bottom left).</summary>
        public static void SetMousePosition(Vector3 position)
        {
            Input.SetMousePosition(position);
        }

        /// <summary>Sets the value Input.GetAxis returns for the axis until changed.</summary>
        public static void SetAxis(string name, float value)
        {
            Input.SetAxis(name, value);
        }

        /// <summary>Sets Screen.width and Screen.height.</summary>
        public static void SetScreenSize(int width, int height)
        {
            Screen.SetSize(width, height);
        }

        /// <summary>Makes Resources.Load(path) return this object (host-built prefabs and assets), before looking at files.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            Resources.Register(path, asset);
        }

        /// <summary>Adds a component as a loaded scene restores a saved one: its RequireComponent attributes are not applied, as the saved object holds what it requires.</summary>
        public static Component AddSavedComponent(GameObject gameObject, Type type)
        {
            return gameObject.GetComponent(type) ?? gameObject.AddComponentInternal(type, true, false);
        }

        internal static void RaiseEndOfFrame()
        {
            Action handler = EndOfFrame;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        internal static void CountLog(LogType type)
        {
            if (type == LogType.Error || type == LogType.Assert)
            {
                Interlocked.Increment(ref s_ErrorCount);
            }
            else if (type == LogType.Exception)
            {
                Interlocked.Increment(ref s_ExceptionCount);
            }
        }

        internal static void RaiseLogMessage(LogType type, string text)
        {
            try
            {
                LogMessage?.Invoke(type, text);
            }
            catch
            {
                // A failing log listener must not break the caller.
            }
        }
    }
}
