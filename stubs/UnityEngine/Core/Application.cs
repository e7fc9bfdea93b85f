// Stand-in for the engine's Application class and RuntimePlatform enum (UnityEngine): paths set by the host, quit request.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>The platform the application runs on.</summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    /// <summary>Run-time data about the application: paths, platform, play state, quitting.</summary>
    public static class Application
    {
        private static string s_DataPath;
        private static string s_PersistentDataPath;
        private static int s_TargetFrameRate = -1;
        internal static bool s_QuitRequested;

        /// <summary>Folder of the game data (the host sets it; defaults to the program's folder).</summary>
        public static string dataPath => s_DataPath ??= AppContext.BaseDirectory.TrimEnd('/', '\\').Replace('\\', '/');

        /// <summary>dataPath/StreamingAssets.</summary>
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        /// <summary>Folder for data kept between runs (the host sets it).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-persistent-data").Replace('\\', '/');
                    Directory.CreateDirectory(s_PersistentDataPath);
                }
                return s_PersistentDataPath;
            }
        }

        /// <summary>Always true: the scripts run in a player.</summary>
        public static bool isPlaying => true;

        /// <summary>Always false: this is not the editor.</summary>
        public static bool isEditor => false;

        /// <summary>The player platform of this operating system.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    return RuntimePlatform.OSXPlayer;
                }
                return RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>Requested frame rate, kept as data.</summary>
        public static int targetFrameRate
        {
            get { return s_TargetFrameRate; }
            set { s_TargetFrameRate = value; }
        }

        /// <summary>Raised when the application quits.</summary>
        public static event Action quitting;

        /// <summary>Asks the player to quit at the end of the current frame.</summary>
        public static void Quit()
        {
            s_QuitRequested = true;
        }

        /// <summary>Asks the player to quit at the end of the current frame.</summary>
        public static void Quit(int exitCode)
        {
            s_QuitRequested = true;
        }

        internal static void RaiseQuitting()
        {
            Action handler = quitting;
            if (handler == null)
            {
                return;
            }
            foreach (Action single in handler.GetInvocationList())
            {
                try
                {
                    single();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        internal static void SetPaths(string dataPath, string persistentDataPath)
        {
            s_DataPath = dataPath?.TrimEnd('/', '\\').Replace('\\', '/');
            s_PersistentDataPath = persistentDataPath?.TrimEnd('/', '\\').Replace('\\', '/');
            if (!string.IsNullOrEmpty(s_PersistentDataPath))
            {
                Directory.CreateDirectory(s_PersistentDataPath);
            }
        }

        internal static void Reset()
        {
            s_QuitRequested = false;
            s_TargetFrameRate = -1;
            quitting = null;
        }
    }
}
