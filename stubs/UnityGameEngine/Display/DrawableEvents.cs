// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Display
{
    public class DrawableEvents
    {
        public event Action<Drawable> MouseClick;
        public event Action<Drawable> MouseDown;
        public event Action<Drawable> MouseEnter;
        public event Action<Drawable> MouseExit;
    }
}
