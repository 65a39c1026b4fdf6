using System;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen.VisualEffects
{
    /// <summary>Floating text such as "Miss!" (pooled): shows after a delay, rises and fades, then calls back.</summary>
    public class PopText
    {
        private const float RiseDistance = 40f;
        private const float Duration = 0.8f;

        private readonly Drawable clip = new Drawable();
        private readonly SimpleTimer delayTimer = new SimpleTimer();
        private readonly SimpleTween tween = new SimpleTween();
        private Action onComplete;
        private Drawable layer;
        private float startY;

        public PopText()
        {
            tween.OnFinish = Finish;
        }

        /// <summary>Shows the text at (x, y) on the layer after delay seconds (at once for 0).</summary>
        public void Play(string text, Color color, int x, int y, Action onComplete, Drawable layer, float delay, string font)
        {
            this.onComplete = onComplete;
            this.layer = layer;
            startY = y;
            clip.SetText(text, font, "center");
            clip.Tint = color;
            clip.X = x;
            clip.Y = y;
            tween.Stop();
            delayTimer.Stop();
            if (delay > 0)
            {
                delayTimer.Start(delay, Show);
            }
            else
            {
                Show();
            }
        }

        public void SetDepth(int depth)
        {
            clip.Z = depth;
        }

        private void Show()
        {
            layer.addChild(clip);
            tween.Init(Step, SimpleTween.EaseLinear, 0, 1, Duration);
        }

        /// <summary>Progress 0 to 1: eases up and fades out over the second half.</summary>
        private void Step(float progress)
        {
            clip.Y = startY - RiseDistance * progress * (2 - progress);
            clip.Alpha = progress < 0.5f ? 1f : 2f * (1f - progress);
        }

        private void Finish()
        {
            clip.RemoveFromParent();
            layer = null;
            Action done = onComplete;
            onComplete = null;
            done?.Invoke();
        }
    }
}
