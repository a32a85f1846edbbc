// Stand-in for Unity's UnityEngine.Debug (engine not available here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// All three methods print to standard output with a level prefix, whereas Unity sends them to
    /// its console and log file.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine("Log: " + message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
    }
}
