// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;

namespace UnityGameEngine.Display
{
    public static class LayoutUtils
    {
        public static int GetXMax(this Drawable d) { throw new NotImplementedException(); }
        public static int GetYMax(this Drawable d) { throw new NotImplementedException(); }
        public static void CenterHorizontallyOn(this Drawable d, Drawable on, float? onWidth = null, float? ownWidth = null) { throw new NotImplementedException(); }
        public static void CenterVerticallyOn(this Drawable d, Drawable on, float? onHeight = null, float? ownHeight = null) { throw new NotImplementedException(); }
        public static void CenterHorizontally(this Drawable d, float start, float areaWidth, float ownWidth) { throw new NotImplementedException(); }
        public static void CenterVertically(this Drawable d, float start, float areaHeight, float ownHeight) { throw new NotImplementedException(); }
        public static void RepeatObjectsHorizontally<T>(IList<T> items, float startX, float spacing, float? itemWidth, float y, bool center, float totalWidth) where T : Drawable { throw new NotImplementedException(); }
    }
}
