// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Utilities
{
    public class TweenGroup
    {
        public SimpleTween AddNew(Action<float> setter, Action onFinish, Func<float, float, float, float, float> ease, float from, float to, float duration) { throw new NotImplementedException(); }
    }
}
