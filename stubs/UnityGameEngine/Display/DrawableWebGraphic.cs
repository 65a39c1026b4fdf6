// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Display
{
    public class DrawableWebGraphic : Drawable
    {
        public void LoadFromURL(string url) { throw new NotImplementedException(); }
    }
}
