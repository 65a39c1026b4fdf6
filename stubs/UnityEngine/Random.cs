// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityEngine
{
    public static class Random
    {
        public static float Range(float min, float max) { throw new NotImplementedException(); }
    }
}
