using System;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.Formations.Character
{
    /// <summary>
    /// Base of a figure's animations: a chain of timed steps (waits and moves of the figure) run by
    /// the figure's Update, ending in one call of onFinished.
    /// </summary>
    public abstract class FormationCharacterAnimation
    {
        private Action<bool> onFinished;
        private bool running;
        private Action stepDone;
        private float stepTime;
        private float stepSeconds;
        private bool moving;
        private float fromX;
        private float fromY;
        private float toX;
        private float toY;

        /// <summary>The figure it plays on (set when the figure makes it).</summary>
        internal FormationCharacter Character { get; set; }

        /// <summary>Started and neither finished nor cancelled.</summary>
        internal bool Running { get { return running; } }

        /// <summary>Runs the current step; when its time is up, calls what comes next.</summary>
        internal void Update(float timeElapsed)
        {
            if (!running || stepDone == null)
            {
                return;
            }
            stepTime = Math.Min(stepTime + timeElapsed, stepSeconds);
            if (moving)
            {
                float progress = stepSeconds > 0 ? stepTime / stepSeconds : 1;
                Character.X = fromX + (toX - fromX) * progress;
                Character.Y = fromY + (toY - fromY) * progress;
            }
            if (stepTime >= stepSeconds)
            {
                Action done = stepDone;
                stepDone = null;
                done();
            }
        }

        /// <summary>Stops it: its announced damage is dropped, then onFinished(false).</summary>
        internal void Cancel()
        {
            if (running)
            {
                Finish(false);
            }
        }

        protected void Begin(Action<bool> onFinished)
        {
            this.onFinished = onFinished;
            running = true;
            stepDone = null;
        }

        /// <summary>Waits the seconds, then calls done.</summary>
        protected void Wait(float seconds, Action done)
        {
            moving = false;
            stepTime = 0;
            stepSeconds = seconds;
            stepDone = done;
        }

        /// <summary>Moves the figure to (x, y) in the seconds, then calls done.</summary>
        protected void MoveTo(float x, float y, float seconds, Action done)
        {
            Wait(seconds, done);
            moving = true;
            fromX = Character.X;
            fromY = Character.Y;
            toX = x;
            toY = y;
        }

        protected void PlaySequence(int sequence)
        {
            Character.SetSequence(sequence);
            Character.gotoAndPlay(0, Drawable.PlayMode.Forwards);
        }

        /// <summary>What the animation drops when it ends (announced damage, shots in flight).</summary>
        protected virtual void Stopped()
        {
        }

        /// <summary>Ends it and calls onFinished once, as the very last thing: the callback may start it again.</summary>
        protected void Finish(bool finished)
        {
            running = false;
            stepDone = null;
            Stopped();
            Action<bool> callback = onFinished;
            onFinished = null;
            callback(finished);
        }
    }
}
