// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Display
{
    /// <summary>Mouse events of a Drawable; the engine raises them through the internal methods.</summary>
    public class DrawableEvents
    {
        private readonly Drawable owner;

        internal DrawableEvents(Drawable owner)
        {
            this.owner = owner;
        }

        public event Action<Drawable> MouseClick;
        public event Action<Drawable> MouseDown;
        public event Action<Drawable> MouseEnter;
        public event Action<Drawable> MouseExit;

        /// <summary>Engine use: a click on the node.</summary>
        internal void RaiseMouseClick()
        {
            if (MouseClick != null)
            {
                MouseClick(owner);
            }
        }

        /// <summary>Engine use: the mouse pressed on the node.</summary>
        internal void RaiseMouseDown()
        {
            if (MouseDown != null)
            {
                MouseDown(owner);
            }
        }

        /// <summary>Engine use: the pointer entered the node.</summary>
        internal void RaiseMouseEnter()
        {
            if (MouseEnter != null)
            {
                MouseEnter(owner);
            }
        }

        /// <summary>Engine use: the pointer left the node.</summary>
        internal void RaiseMouseExit()
        {
            if (MouseExit != null)
            {
                MouseExit(owner);
            }
        }
    }
}
