// Stand-in for the Unity engine: logging. Each log is one line on the console ("Warning: ",
// "Error: ", "Exception: " before the message, nothing before a plain log), then
// Application.logMessageReceived hears it. Drawing debug lines does nothing.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, "", Text(message));

        public static void LogWarning(object message) => Write(LogType.Warning, "Warning: ", Text(message));

        public static void LogError(object message) => Write(LogType.Error, "Error: ", Text(message));

        public static void LogException(Exception exception)
        {
            if (exception == null) exception = new ArgumentNullException(nameof(exception));
            string condition = exception.GetType().Name + ": " + exception.Message;
            Console.Out.WriteLine("Exception: " + condition);
            Application.RaiseLog(condition, exception.StackTrace ?? "", LogType.Exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
        private static string Text(object message) => message == null ? "Null" : message.ToString();

        private static void Write(LogType type, string prefix, string message)
        {
            Console.Out.WriteLine(prefix + message);
            if (!Application.HasLogListeners) return;
            // The caller's stack, without these logging frames.
            string stack = new System.Diagnostics.StackTrace(2, false).ToString();
            Application.RaiseLog(message, stack, type);
        }
    }
}
