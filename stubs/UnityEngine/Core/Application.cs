// Stand-in for the Unity engine: the running application. persistentDataPath is a folder the host
// sets (the saves go there); Quit asks the host's loop to stop; logMessageReceived hears every log.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static int raising;

        public static string persistentDataPath { get; set; } = Environment.CurrentDirectory;

        public static bool isPlaying => true;

        public static void Quit() => EngineLoop.QuitRequested = true;

        internal static bool HasLogListeners => logMessageReceived != null;

        /// <summary>Tells each listener; one that throws is reported on the console and the rest still hear.</summary>
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null || raising > 8) return; // a listener that keeps logging does not recurse forever
            raising++;
            try
            {
                foreach (LogCallback h in handlers.GetInvocationList())
                {
                    try
                    {
                        h(condition, stackTrace, type);
                    }
                    catch (Exception e)
                    {
                        e = Message.Unwrap(e);
                        Console.Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
                    }
                }
            }
            finally
            {
                raising--;
            }
        }

        internal static void ResetInternal()
        {
            logMessageReceived = null;
            raising = 0;
        }
    }
}
