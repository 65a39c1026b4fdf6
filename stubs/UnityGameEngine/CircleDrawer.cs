// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using UnityGameEngine.Display;

namespace UnityGameEngine
{
    /// <summary>Shapes drawn into a Drawable; the stand-in only sizes the target.</summary>
    public static class CircleDrawer
    {
        /// <summary>A disc of the radii around the target's origin: the target takes its box.</summary>
        public static void DrawCircle(Drawable target, float radiusX, float radiusY, int degrees)
        {
            target.GetSprite().SetBox(-radiusX, -radiusY, radiusX * 2, radiusY * 2);
        }
    }
}
