// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System.Collections.Generic;

namespace UnityGameEngine.Display
{
    /// <summary>Layout helpers, in the parent's coordinates.</summary>
    public static class LayoutUtils
    {
        /// <summary>X + Width, as an int.</summary>
        public static int GetXMax(this Drawable d)
        {
            return (int)(d.X + d.Width);
        }

        /// <summary>Y + Height, as an int.</summary>
        public static int GetYMax(this Drawable d)
        {
            return (int)(d.Y + d.Height);
        }

        /// <summary>Centres d horizontally on a sibling node (widths default to the nodes' Width).</summary>
        public static void CenterHorizontallyOn(this Drawable d, Drawable on, float? onWidth = null, float? ownWidth = null)
        {
            d.X = on.X + ((onWidth ?? on.Width) - (ownWidth ?? d.Width)) / 2;
        }

        /// <summary>Centres d vertically on a sibling node (heights default to the nodes' Height).</summary>
        public static void CenterVerticallyOn(this Drawable d, Drawable on, float? onHeight = null, float? ownHeight = null)
        {
            d.Y = on.Y + ((onHeight ?? on.Height) - (ownHeight ?? d.Height)) / 2;
        }

        /// <summary>Centres d in [start, start + areaWidth].</summary>
        public static void CenterHorizontally(this Drawable d, float start, float areaWidth, float ownWidth)
        {
            d.X = start + (areaWidth - ownWidth) / 2;
        }

        /// <summary>Centres d in [start, start + areaHeight].</summary>
        public static void CenterVertically(this Drawable d, float start, float areaHeight, float ownHeight)
        {
            d.Y = start + (areaHeight - ownHeight) / 2;
        }

        /// <summary>
        /// Lays the items out in a row at y from startX, spacing apart; each is itemWidth wide (or
        /// its own Width). With center the row is centred in totalWidth after startX.
        /// </summary>
        public static void RepeatObjectsHorizontally<T>(IList<T> items, float startX, float spacing, float? itemWidth, float y, bool center, float totalWidth) where T : Drawable
        {
            float rowWidth = 0;
            for (int i = 0; i < items.Count; i++)
            {
                rowWidth += itemWidth ?? items[i].Width;
                if (i > 0)
                {
                    rowWidth += spacing;
                }
            }
            float x = center ? startX + (totalWidth - rowWidth) / 2 : startX;
            foreach (T item in items)
            {
                item.X = x;
                item.Y = y;
                x += (itemWidth ?? item.Width) + spacing;
            }
        }
    }
}
