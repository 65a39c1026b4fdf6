// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
        public float width { get; set; }
        public float height { get; set; }
        public float xMin { get; set; }
        public float yMin { get; set; }
        public float xMax { get; set; }
        public bool Contains(Vector2 point) { throw new NotImplementedException(); }
    }
}
