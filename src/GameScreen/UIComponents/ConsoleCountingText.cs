using System.Globalization;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen.UIComponents
{
    /// <summary>A text "Prefix value (percent%)" that counts up to its new values; the prefix tells the sign, so the numbers show without it.</summary>
    public class ConsoleCountingText : Drawable
    {
        /// <summary>Seconds the counting takes.</summary>
        private const float CountSeconds = 0.5f;

        private readonly SimpleTween countTween = new SimpleTween();
        private double value;
        private double percent;
        private string font = "Tiamat36";
        private string align = "center";

        public string Prefix { get; set; }

        /// <summary>Shows the values, counting up to them when animate; a null font or align keeps the last.</summary>
        public void SetValues(double value, double percent, bool animate, string font, string align)
        {
            this.font = font ?? this.font;
            this.align = align ?? this.align;
            double fromValue = this.value;
            double fromPercent = this.percent;
            this.value = value;
            this.percent = percent;
            countTween.Stop();
            if (animate)
            {
                countTween.Init(share => Show(fromValue + (value - fromValue) * share, fromPercent + (percent - fromPercent) * share), SimpleTween.EaseLinear, 0, 1, CountSeconds);
            }
            else
            {
                Show(value, percent);
            }
        }

        private void Show(double shownValue, double shownPercent)
        {
            SetText(Prefix + Utils.FormatBigNumber(System.Math.Abs(shownValue)) + " (" + System.Math.Abs(shownPercent).ToString("0.#", CultureInfo.InvariantCulture) + "%)", font, align);
        }
    }
}
