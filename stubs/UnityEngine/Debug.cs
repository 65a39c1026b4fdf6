// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityEngine
{
    /// <summary>Engine log: writes its lines to standard error (standard output is the host's screen text).</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }
    }
}
