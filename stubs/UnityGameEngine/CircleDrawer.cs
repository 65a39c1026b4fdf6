// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityGameEngine.Display;

namespace UnityGameEngine
{
    public static class CircleDrawer
    {
        public static void DrawCircle(Drawable target, float radiusX, float radiusY, int degrees) { throw new NotImplementedException(); }
    }
}
