// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Display
{
    /// <summary>Scrolled content of a ScrollWindow: the content node and its size along the scroll.</summary>
    public class ScrollPane
    {
        internal ScrollPane(Drawable content)
        {
            Content = content;
        }

        /// <summary>Engine use: the node holding the item drawables.</summary>
        internal Drawable Content { get; }

        /// <summary>Engine use: total size of the items along the scroll direction, in px.</summary>
        internal float ScrollSize { get; set; }

        /// <summary>Engine use: size of the visible area along the scroll direction, in px.</summary>
        internal float ViewSize { get; set; }

        /// <summary>How far the content scrolls, in px: its size past the visible area (along the width for a horizontal list).</summary>
        public float GetScrollHeight()
        {
            return System.Math.Max(0f, ScrollSize - ViewSize);
        }
    }
}
