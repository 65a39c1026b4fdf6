// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Utilities
{
    /// <summary>Tweens started together; in this stand-in each tween runs on the engine's frame by itself.</summary>
    public class TweenGroup
    {
        /// <summary>Starts a tween with the given OnFinish and returns it.</summary>
        public SimpleTween AddNew(Action<float> setter, Action onFinish, Func<float, float, float, float, float> ease, float from, float to, float duration)
        {
            SimpleTween tween = new SimpleTween();
            tween.OnFinish = onFinish;
            tween.Init(setter, ease, from, to, duration);
            return tween;
        }
    }
}
