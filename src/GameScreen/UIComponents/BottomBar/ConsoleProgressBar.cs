/*
 * UpdateBar sets a target between 0 and 1. Each Update moves the shown value toward it by
 * FillSpeed times the elapsed seconds, then resizes the bar. Bar widths are always
 * background.Width times a fraction, so they only match the box once Layout has set that width.
 */
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
    /// <summary>A bar over a background, under a border, with a text on top; the bar fills toward its value.</summary>
    public class ConsoleProgressBar : Drawable
    {
        /// <summary>Share of the bar filled per second while it animates.</summary>
        private const float FillSpeed = 2f;

        private readonly Drawable background;
        private readonly Drawable bar;
        private readonly Drawable border;
        private readonly Drawable text = new Drawable();
        /// <summary>
        /// value is the target the bar moves toward.
        /// </summary>
        private float value;
        /// <summary>
        /// shownValue is what the bar draws, and it trails value while animating.
        /// </summary>
        private float shownValue;

        public ConsoleProgressBar(string backgroundGraphic, string barGraphic, string borderGraphic)
        {
            background = new Drawable(backgroundGraphic);
            bar = new Drawable(barGraphic);
            border = new Drawable(borderGraphic);
            addChild(background);
            addChild(bar);
            addChild(border);
            addChild(text);
        }

        public void Layout(int width, int height)
        {
            background.Width = border.Width = width;
            background.Height = border.Height = bar.Height = height;
            bar.Width = width * shownValue;
            text.TextAreaWidth = width;
            text.Y = (height - text.TextHeight) / 2f;
        }

        public void Update(float timeElapsed)
        {
            // The clamp below lands exactly on value, so this equality test ends the animation.
            if (shownValue == value)
            {
                return;
            }
            float step = FillSpeed * timeElapsed;
            // For example, with shown 0.2, target 1 and 0.1 s elapsed, the step is 0.2 and shown
            // becomes 0.4. Min and Max stop it from overshooting in either direction.
            shownValue = value > shownValue ? System.Math.Min(value, shownValue + step) : System.Math.Max(value, shownValue - step);
            bar.Width = background.Width * shownValue;
        }

        public void OverrideText(string text, string font)
        {
            this.text.SetText(text, font, "center");
        }

        /// <summary>value 0..1; without animate the bar shows it at once.</summary>
        public void UpdateBar(float value, bool animate)
        {
            // With animate true, only the target changes, and Update does the motion.
            this.value = value;
            if (!animate)
            {
                shownValue = value;
                bar.Width = background.Width * value;
            }
        }
    }
}
