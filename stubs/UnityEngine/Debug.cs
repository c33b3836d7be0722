// Stand-in for Unity's Debug, LogType and UnityException (UnityEngine): each log is one line on standard output,
// also raised as EngineHost.LogWritten.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LogType also has Assert with the value 1, which this stub leaves out.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {
        static readonly object s_lock = new object();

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

        public static void LogWarning(object message) { Write(LogType.Warning, "Warning: ", Text(message)); }

        public static void LogError(object message) { Write(LogType.Error, "Error: ", Text(message)); }

        public static void LogException(Exception exception)
        {
            // Only the type name and message are written, without the stack trace that Unity
            // records.
            string text = exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message;
            Write(LogType.Exception, "Exception: ", text);
        }
    }
}
