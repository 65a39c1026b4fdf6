// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;
using UnityGameEngine.Core;

namespace UnityGameEngine.Utilities
{
    /// <summary>Fire-and-forget delayed calls sharing one frame registration.</summary>
    public class TimerGroup
    {
        private readonly List<DelayedCall> calls = new List<DelayedCall>();

        /// <summary>Calls onDone after the seconds.</summary>
        public void AddNew(float seconds, Action onDone)
        {
            if (calls.Count == 0)
            {
                EnterFrameManager.Instance.Add(this, Update);
            }
            calls.Add(new DelayedCall(seconds, onDone));
        }

        private void Update(float seconds)
        {
            List<DelayedCall> due = null;
            foreach (DelayedCall call in calls)
            {
                call.TimeLeft -= seconds;
                if (call.TimeLeft <= 0)
                {
                    if (due == null)
                    {
                        due = new List<DelayedCall>();
                    }
                    due.Add(call);
                }
            }

            if (due == null)
            {
                return;
            }

            calls.RemoveAll(c => c.TimeLeft <= 0);
            if (calls.Count == 0)
            {
                EnterFrameManager.Instance.Remove(this);
            }
            foreach (DelayedCall call in due)
            {
                call.OnDone?.Invoke();
            }
        }

        private sealed class DelayedCall
        {
            public float TimeLeft;
            public readonly Action OnDone;

            public DelayedCall(float seconds, Action onDone)
            {
                TimeLeft = seconds;
                OnDone = onDone;
            }
        }
    }
}
