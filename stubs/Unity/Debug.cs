// Stand-in for UnityEngine.Debug: every message is one line on standard output (not Unity's code).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message) =>
            Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()).Replace('\n', ' '));

        public static void Log(object message) => Write("", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }
}
