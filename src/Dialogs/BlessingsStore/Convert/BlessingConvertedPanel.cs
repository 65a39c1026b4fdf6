/*
 * Shows the player's last currency conversion: a title, the from and to currency icons with an
 * arrow between them, a line saying how much was converted into how much, and the date. The
 * constructor adds every child once. Init fills in the icons and texts. Layout then places
 * everything top-down and centred in the given width. Call Init before Layout, because Layout
 * centres the texts by their measured TextWidth.
 */
using CrusadersGame.Defs;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs.BlessingsStore.Convert
{
    /// <summary>The last conversion: the two favors' icons, what was converted into what, and when.</summary>
    public class BlessingConvertedPanel : Drawable
    {
        private readonly Drawable titleText = new Drawable();
        private readonly UniformScaledGraphic fromIcon = new UniformScaledGraphic();
        private readonly UniformScaledGraphic arrow = new UniformScaledGraphic("BlessingsDialog_Convert_Arrow");
        private readonly UniformScaledGraphic toIcon = new UniformScaledGraphic();
        private readonly Drawable convertedText = new Drawable();
        private readonly Drawable dateText = new Drawable();

        public BlessingConvertedPanel()
        {
            titleText.SetText("Your last conversion", "Tiamat18");
            addChild(titleText);
            addChild(fromIcon);
            addChild(arrow);
            addChild(toIcon);
            addChild(convertedText);
            addChild(dateText);
        }

        public void Init(ResetCurrencyDef eventCurrency, ResetCurrencyDef newCurrency, ResetCurrencyDef.ConvertData data)
        {
            // The outlined graphics of the two currency definitions; the arrow graphic was fixed
            // at construction.
            fromIcon.SetGraphicByID(eventCurrency.OutlinedGraphicID);
            toIcon.SetGraphicByID(newCurrency.OutlinedGraphicID);
            convertedText.SetText("You converted " + data.Converted.FormatBigNumber() + " " + eventCurrency.Name + " into " + data.Earned.FormatBigNumber() + " " + newCurrency.Name, "Tiamat18", "center");
            // data.Time is an epoch time, turned into a DateTime and then a formatted string.
            dateText.SetText("On " + data.Time.GetDateTimeFromEpochTime().DateTimeToFormattedString(), "Verdana12", "center");
        }

        /// <summary>Everything centred in the width, from the top down.</summary>
        public void Layout(int width, int height)
        {
            titleText.CenterHorizontally(0, width, titleText.TextWidth);
            titleText.Y = 16;
            fromIcon.SetSize(72, 72);
            arrow.SetSize(53, 30);
            toIcon.SetSize(72, 72);
            // The icon row is 72 + 20 + 53 + 20 + 72 = 237 wide and centred as a block. For a
            // width of 400, fromIcon.X = 81, arrow.X = 173 and toIcon.X = 246.
            fromIcon.X = (width - (72 + 20 + 53 + 20 + 72)) / 2;
            fromIcon.Y = titleText.GetYMax() + 20;
            arrow.X = fromIcon.X + 72 + 20;
            // The 30-high arrow is centred inside the 72-high icon band that starts at fromIcon.Y.
            arrow.CenterVertically(fromIcon.Y, 72, 30);
            toIcon.X = arrow.X + 53 + 20;
            toIcon.Y = fromIcon.Y;
            // The text area is set to the full width before centring, so TextWidth is measured
            // with that width.
            convertedText.TextAreaWidth = width;
            convertedText.CenterHorizontally(0, width, convertedText.TextWidth);
            convertedText.Y = fromIcon.Y + 72 + 20;
            dateText.CenterHorizontally(0, width, dateText.TextWidth);
            // The date sits 8 below the converted line, wherever that line's wrapped text ends.
            dateText.Y = convertedText.GetYMax() + 8;
        }
    }
}
