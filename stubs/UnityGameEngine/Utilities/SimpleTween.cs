// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Utilities
{
    public class SimpleTween
    {
        public SimpleTween() { }
        public SimpleTween(Action<float> setter, Func<float, float, float, float, float> ease, float from, float to, float duration, bool loop) { }
        public static float EaseLinear(float t, float start, float change, float duration) { throw new NotImplementedException(); }
        public static float QuadEaseIn(float t, float start, float change, float duration) { throw new NotImplementedException(); }
        public static float QuadEaseOut(float t, float start, float change, float duration) { throw new NotImplementedException(); }
        public bool Active { get; set; }
        public Action OnFinish;
        public void Init(Action<float> setter, Func<float, float, float, float, float> ease, float from, float to, float duration, bool loop = false) { throw new NotImplementedException(); }
        public void Stop() { throw new NotImplementedException(); }
    }
}
