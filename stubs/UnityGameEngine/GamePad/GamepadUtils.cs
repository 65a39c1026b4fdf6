// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;

namespace UnityGameEngine.GamePad
{
    /// <summary>Gamepad helpers. Stick vectors are y up.</summary>
    public static class GamepadUtils
    {
        /// <summary>Length a push needs for GetHardDirectionFromVector.</summary>
        internal const float HardPush = 0.8f;

        public static Vector2 GetScreenCenter(int screenWidth, int screenHeight)
        {
            return new Vector2(screenWidth / 2f, screenHeight / 2f);
        }

        /// <summary>The dominant axis of the vector (a tie goes to up/down); None for a zero vector.</summary>
        public static AxisDirection GetDirectionFromVector(this Vector2 vector)
        {
            if (vector.x == 0 && vector.y == 0)
            {
                return AxisDirection.None;
            }
            if (Math.Abs(vector.x) > Math.Abs(vector.y))
            {
                return vector.x > 0 ? AxisDirection.Right : AxisDirection.Left;
            }
            return vector.y > 0 ? AxisDirection.Up : AxisDirection.Down;
        }

        /// <summary>The main direction only for a firm push (length at least 0.8), else None.</summary>
        public static AxisDirection GetHardDirectionFromVector(this Vector2 vector)
        {
            if (Length(vector) < HardPush)
            {
                return AxisDirection.None;
            }
            return GetDirectionFromVector(vector);
        }

        internal static float Length(Vector2 vector)
        {
            return (float)Math.Sqrt(vector.x * vector.x + vector.y * vector.y);
        }
    }
}
