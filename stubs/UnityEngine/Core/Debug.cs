// Stand-in for the engine's Debug class and LogType enum (UnityEngine): thread-safe console log with a host hook.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>Kind of a log message.</summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    /// <summary>
    /// Logging. Messages go to the console (errors and exceptions to stderr) and to <see cref="EngineHost.LogMessage"/>.
    /// </summary>
    public static class Debug
    {
        private static readonly object s_Lock = new object();

        public static void Log(object message)
        {
            Write(LogType.Log, ToText(message));
        }

        /// <summary>
        /// The context argument is ignored in this stub, unlike Unity, where it ties the message to
        /// that object so that selecting the message in the editor Console highlights the object.
        /// The other overloads that take a context do the same.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Write(LogType.Log, ToText(message));
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(CultureInfo.InvariantCulture, format, args));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, ToText(message));
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, ToText(message));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(CultureInfo.InvariantCulture, format, args));
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, ToText(message));
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, ToText(message));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(CultureInfo.InvariantCulture, format, args));
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception == null ? "Null" : exception.ToString());
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, ToText(message));
            }
        }

        /// <summary>Draws a line in the scene view; nothing is drawn here.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true)
        {
        }

        /// <summary>Draws a ray in the scene view; nothing is drawn here.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true)
        {
        }

        private static string ToText(object message)
        {
            if (message == null)
            {
                return "Null";
            }
            if (message is IFormattable formattable)
            {
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            }
            return message.ToString();
        }

        private static void Write(LogType type, string text)
        {
            lock (s_Lock)
            {
                EngineHost.CountLog(type);
                if (EngineHost.LogToConsole)
                {
                    switch (type)
                    {
                        case LogType.Log:
                            Console.Out.WriteLine(text);
                            break;
                        case LogType.Warning:
                            Console.Out.WriteLine("Warning: " + text);
                            break;
                        case LogType.Error:
                            Console.Error.WriteLine("Error: " + text);
                            break;
                        case LogType.Assert:
                            Console.Error.WriteLine("Assert: " + text);
                            break;
                        default:
                            Console.Error.WriteLine("Exception: " + text);
                            break;
                    }
                }
            }
            EngineHost.RaiseLogMessage(type, text);
        }
    }
}
