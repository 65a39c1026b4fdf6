// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityGameEngine.Core;

namespace UnityGameEngine.Utilities
{
    /// <summary>Double-valued tween that runs on the engine's frame while active; eases are (t, start, change, duration).</summary>
    public class SimpleTweenDouble
    {
        private Action<double> setter;
        private Func<double, double, double, double, double> ease;
        private double from;
        private double to;
        private double duration;
        private double elapsed;

        public static double EaseLinear(double t, double start, double change, double duration)
        {
            return change * t / duration + start;
        }

        public static double QuadEaseOut(double t, double start, double change, double duration)
        {
            t /= duration;
            return -change * t * (t - 2) + start;
        }

        /// <summary>Called once when the tween ends (not on Stop).</summary>
        public Action OnFinish;

        /// <summary>(Re)starts: sets from at once, then eases towards to over the seconds. OnFinish is left as it is.</summary>
        public void Init(Action<double> setter, Func<double, double, double, double, double> ease, double from, double to, float duration)
        {
            this.setter = setter;
            this.ease = ease;
            this.from = from;
            this.to = to;
            this.duration = duration;
            elapsed = 0;
            EnterFrameManager.Instance.Add(this, Update);
            setter?.Invoke(from);
        }

        /// <summary>Cancels without calling OnFinish.</summary>
        public void Stop()
        {
            EnterFrameManager.Instance.Remove(this);
        }

        private void Update(float seconds)
        {
            elapsed += seconds;
            if (elapsed < duration)
            {
                setter?.Invoke(ease(elapsed, from, to - from, duration));
                return;
            }

            setter?.Invoke(to);
            Stop();
            OnFinish?.Invoke();
        }
    }
}
