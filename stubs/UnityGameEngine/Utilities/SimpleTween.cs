// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityGameEngine.Core;

namespace UnityGameEngine.Utilities
{
    /// <summary>Float tween that runs on the engine's frame while active and calls a setter; eases are (t, start, change, duration).</summary>
    public class SimpleTween
    {
        private Action<float> setter;
        private Func<float, float, float, float, float> ease;
        private float from;
        private float to;
        private float duration;
        private float elapsed;
        private bool loop;

        public SimpleTween()
        {
        }

        /// <summary>Starts at once, like Init.</summary>
        public SimpleTween(Action<float> setter, Func<float, float, float, float, float> ease, float from, float to, float duration, bool loop)
        {
            Init(setter, ease, from, to, duration, loop);
        }

        public static float EaseLinear(float t, float start, float change, float duration)
        {
            return change * t / duration + start;
        }

        public static float QuadEaseIn(float t, float start, float change, float duration)
        {
            t /= duration;
            return change * t * t + start;
        }

        public static float QuadEaseOut(float t, float start, float change, float duration)
        {
            t /= duration;
            return -change * t * (t - 2) + start;
        }

        public bool Active { get; private set; }

        /// <summary>Called once when the tween ends (not on Stop, not while looping).</summary>
        public Action OnFinish;

        /// <summary>(Re)starts: sets from at once, then eases towards to over the seconds. OnFinish is left as it is.</summary>
        public void Init(Action<float> setter, Func<float, float, float, float, float> ease, float from, float to, float duration, bool loop = false)
        {
            this.setter = setter;
            this.ease = ease;
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.loop = loop;
            elapsed = 0;
            Active = true;
            EnterFrameManager.Instance.Add(this, Update);
            setter?.Invoke(from);
        }

        /// <summary>Cancels without calling OnFinish.</summary>
        public void Stop()
        {
            Active = false;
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

            if (loop)
            {
                if (duration > 0)
                {
                    elapsed %= duration;
                    setter?.Invoke(ease(elapsed, from, to - from, duration));
                }
                else
                {
                    setter?.Invoke(to);
                }
                return;
            }

            setter?.Invoke(to);
            Stop();
            OnFinish?.Invoke();
        }
    }
}
