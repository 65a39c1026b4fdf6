using System;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen.VisualEffects
{
    /// <summary>Floating damage number (pooled): rises and fades above a monster, following its X, then calls back.</summary>
    public class DamageText
    {
        private const float RiseDistance = 40f;
        private const float Duration = 0.8f;
        private const string Font = "Tiamat26";

        private readonly SimpleTween tween = new SimpleTween();
        private readonly Drawable customGraphic = new Drawable();
        private Action onComplete;
        private Drawable follow;
        private double amount;
        private float startY;
        private float followOffsetX;

        public DamageText()
        {
            Clip = new Drawable();
            tween.OnFinish = Finish;
        }

        /// <summary>The text drawable; it is on the layer only while playing.</summary>
        public Drawable Clip { get; private set; }

        public void Play(double amount, Color color, int x, int y, Action onComplete, Drawable layer, Drawable follow, int? customGraphicId = null)
        {
            this.amount = amount;
            Start(Utils.FormatBigNumber(amount), color, x, y, onComplete, layer, follow, customGraphicId);
        }

        public void Play(string text, Color color, int x, int y, Action onComplete, Drawable layer, Drawable follow, int? customGraphicId = null)
        {
            amount = 0;
            Start(text, color, x, y, onComplete, layer, follow, customGraphicId);
        }

        /// <summary>Adds to the number shown and starts the rise and fade again.</summary>
        public void AddDamage(double amount)
        {
            this.amount += amount;
            Clip.SetText(Utils.FormatBigNumber(this.amount), Font, "center");
            Restart();
        }

        /// <summary>Puts the text on the layer at (x, y), with the custom graphic at its left if one is given.</summary>
        private void Start(string text, Color color, int x, int y, Action onComplete, Drawable layer, Drawable follow, int? customGraphicId)
        {
            this.onComplete = onComplete;
            this.follow = follow;
            startY = y;
            followOffsetX = follow != null ? x - follow.X : 0;

            Clip.SetText(text, Font, "center");
            Clip.Tint = color;
            Clip.X = x;
            customGraphic.RemoveFromParent();
            if (customGraphicId.HasValue)
            {
                customGraphic.LoadFromGraphicID(customGraphicId.Value);
                customGraphic.X = -customGraphic.Width;
                Clip.addChild(customGraphic);
            }
            layer.addChild(Clip);
            Restart();
        }

        private void Restart()
        {
            tween.Init(Step, SimpleTween.EaseLinear, 0, 1, Duration);
        }

        /// <summary>Progress 0 to 1: eases up, fades out over the second half, keeps above the followed drawable.</summary>
        private void Step(float progress)
        {
            Clip.Y = startY - RiseDistance * progress * (2 - progress);
            Clip.Alpha = progress < 0.5f ? 1f : 2f * (1f - progress);
            if (follow != null)
            {
                Clip.X = follow.X + followOffsetX;
            }
        }

        private void Finish()
        {
            Clip.RemoveFromParent();
            follow = null;
            Action done = onComplete;
            onComplete = null;
            done?.Invoke();
        }
    }
}
