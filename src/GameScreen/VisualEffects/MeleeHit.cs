using System;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen.VisualEffects
{
    /// <summary>Melee impact graphic (pooled): plays once where a hit lands, then calls back.</summary>
    public class MeleeHit
    {
        private const string GraphicName = "MeleeHit";

        /// <summary>Longest time the graphic stays, for a graphic whose animation never ends.</summary>
        private const float MaxDuration = 0.3f;

        private readonly Drawable clip = new Drawable();
        private readonly SimpleTimer timer = new SimpleTimer();
        private Action onComplete;

        public MeleeHit()
        {
            clip.LoadFromGraphicName(GraphicName);
            clip.StopAtEnd = true;
            clip.AnimationCompleted = d => Finish();
        }

        /// <summary>Plays at (x, y) on the layer with depth z; onComplete is called once when it is removed.</summary>
        public void Play(int x, int y, Action onComplete, Drawable layer, float z)
        {
            this.onComplete = onComplete;
            clip.X = x;
            clip.Y = y;
            clip.Z = z;
            layer.addChild(clip);
            clip.gotoAndPlay(0, Drawable.PlayMode.Forwards);
            timer.Start(MaxDuration, Finish);
        }

        /// <summary>Ends at the end of the animation or at the time limit, whichever comes first.</summary>
        private void Finish()
        {
            clip.stop();
            timer.Stop();
            clip.RemoveFromParent();
            Action done = onComplete;
            onComplete = null;
            done?.Invoke();
        }
    }
}
