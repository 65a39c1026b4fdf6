// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { }
        public static Vector2 zero { get; set; }
        public float magnitude { get; set; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { throw new NotImplementedException(); }
        public static Vector2 operator *(Vector2 a, float d) { throw new NotImplementedException(); }
    }
}
