// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Utilities
{
    public class SimpleTimer
    {
        public SimpleTimer() { }
        public SimpleTimer(float seconds, Action onDone) { }
        public bool Active { get; set; }
        public float TimeLeft { get; set; }
        public void Start(float seconds, Action onDone, bool repeat = false) { throw new NotImplementedException(); }
        public void Stop() { throw new NotImplementedException(); }
    }
}
