// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Utilities
{
    public class TimerGroup
    {
        public void AddNew(float seconds, Action onDone) { throw new NotImplementedException(); }
    }
}
