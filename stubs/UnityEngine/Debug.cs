// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { throw new NotImplementedException(); }
        public static void LogWarning(object message) { throw new NotImplementedException(); }
    }
}
