using System;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen.VisualEffects
{
    /// <summary>Floating text such as "Miss!" (pooled): shows after a delay, then rises and fades as a damage text does, and calls back.</summary>
    public class PopText
    {
        private readonly DamageText text = new DamageText();
        private readonly SimpleTimer delayTimer = new SimpleTimer();

        /// <summary>Shows the text at (x, y) on the layer after delay seconds (at once for 0).</summary>
        public void Play(string text, Color color, int x, int y, Action onComplete, Drawable layer, float delay, string font)
        {
            delayTimer.Stop();
            Action show = () =>
            {
                this.text.Play(text, color, x, y, onComplete, layer, null);
                this.text.Clip.SetText(text, font, "center");
            };
            if (delay > 0)
            {
                delayTimer.Start(delay, show);
            }
            else
            {
                show();
            }
        }

        public void SetDepth(int depth)
        {
            text.Clip.Z = depth;
        }
    }
}
