// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityGameEngine.Display;

namespace UnityGameEngine.GamePad
{
    public class ConsoleButton : Drawable
    {
        public void Init(ConsoleButtonData data) { throw new NotImplementedException(); }
        public bool Enabled { get; set; }
    }
}
