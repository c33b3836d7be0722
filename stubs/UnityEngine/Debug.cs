// Stand-in for Unity's Debug, LogType and UnityException (UnityEngine): each log is one line on standard output,
// also raised as EngineHost.LogWritten.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception inner) : base(message, inner) { }
    }

    public static class Debug
    {
        static readonly object s_lock = new object();

        public static bool isDebugBuild { get { return true; } }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        static void Write(LogType type, string prefix, string message)
        {
            lock (s_lock)
                Console.Out.WriteLine(prefix + message);
            EngineHost.RaiseLog(type, message);
        }

        public static void Log(object message) { Write(LogType.Log, "Log: ", Text(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }

        public static void LogWarning(object message) { Write(LogType.Warning, "Warning: ", Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }

        public static void LogError(object message) { Write(LogType.Error, "Error: ", Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            string text = exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message;
            Write(LogType.Exception, "Exception: ", text);
        }

        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }
}
