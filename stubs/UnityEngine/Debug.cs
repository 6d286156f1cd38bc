// Stand-in for the Unity engine: logging; every message goes to the Logged event (the host prints it).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static event Action<LogType, string> Logged;

        public static void Log(object message) => Raise(LogType.Log, message);

        public static void LogError(object message) => Raise(LogType.Error, message);

        /// <summary>Pauses the editor in Unity; nothing here.</summary>
        public static void Break()
        {
        }

        /// <summary>Exceptions thrown by scripts the engine calls are logged, not thrown, as in Unity.</summary>
        internal static void LogException(Exception exception) => Raise(LogType.Exception, exception.ToString());

        static void Raise(LogType type, object message)
        {
            Logged?.Invoke(type, message?.ToString() ?? "Null");
        }
    }
}
