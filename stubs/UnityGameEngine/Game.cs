// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine
{
    public class Game
    {
        public void OpenURL(string url) { throw new NotImplementedException(); }
    }
}
