// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Display
{
    public class ScrollPane
    {
        public float GetScrollHeight() { throw new NotImplementedException(); }
    }
}
