// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityGameEngine.Core;

namespace UnityGameEngine.Utilities
{
    /// <summary>Game-time timer that runs on the engine's frame while active.</summary>
    public class SimpleTimer
    {
        private float duration;
        private Action onDone;
        private bool repeat;

        public SimpleTimer()
        {
        }

        /// <summary>Starts at once.</summary>
        public SimpleTimer(float seconds, Action onDone)
        {
            Start(seconds, onDone);
        }

        public bool Active { get; private set; }

        public float TimeLeft { get; private set; }

        /// <summary>(Re)starts; onDone is called after the seconds, or every seconds when repeat is set.</summary>
        public void Start(float seconds, Action onDone, bool repeat = false)
        {
            duration = seconds;
            this.onDone = onDone;
            this.repeat = repeat;
            TimeLeft = seconds;
            Active = true;
            EnterFrameManager.Instance.Add(this, Update);
        }

        /// <summary>Cancels without calling onDone.</summary>
        public void Stop()
        {
            Active = false;
            TimeLeft = 0;
            EnterFrameManager.Instance.Remove(this);
        }

        private void Update(float seconds)
        {
            TimeLeft -= seconds;
            if (TimeLeft > 0)
            {
                return;
            }

            if (!repeat)
            {
                Action done = onDone;
                Stop();
                done?.Invoke();
                return;
            }

            // A repeating timer fires once per period that has passed (once per frame for a zero period).
            do
            {
                TimeLeft += duration;
                onDone?.Invoke();
            }
            while (Active && repeat && duration > 0 && TimeLeft <= 0);
        }
    }
}
