// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Utilities
{
    public class SimpleTweenDouble
    {
        public static double EaseLinear(double t, double start, double change, double duration) { throw new NotImplementedException(); }
        public static double QuadEaseOut(double t, double start, double change, double duration) { throw new NotImplementedException(); }
        public Action OnFinish;
        public void Init(Action<double> setter, Func<double, double, double, double, double> ease, double from, double to, float duration) { throw new NotImplementedException(); }
        public void Stop() { throw new NotImplementedException(); }
    }
}
