// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;

namespace UnityGameEngine.GamePad
{
    public static class GamepadUtils
    {
        public static Vector2 GetScreenCenter(int screenWidth, int screenHeight) { throw new NotImplementedException(); }
        public static AxisDirection GetDirectionFromVector(this Vector2 vector) { throw new NotImplementedException(); }
        public static AxisDirection GetHardDirectionFromVector(this Vector2 vector) { throw new NotImplementedException(); }
    }
}
