// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityGameEngine.Display;

namespace UnityGameEngine.GamePad
{
    public class ConsoleContextMenu : Drawable
    {
        public void Layout(int width, int height) { throw new NotImplementedException(); }
    }
}
