using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.UIComponents
{
    /// <summary>A tooltip box: the title and description of a ToolTipData, placed at a point.</summary>
    public class ColoredGameToolTip : Drawable
    {
        private const int WrapWidth = 260;
        private const int Padding = 10;

        private readonly Drawable background = new Drawable("BGTooltip");
        private readonly Drawable title = new Drawable();
        private readonly Drawable description = new Drawable();

        public ColoredGameToolTip()
        {
            MouseEnabled = false;
            background.NineRect = DefaultNineRect;
            description.TextAreaWidth = WrapWidth;
            title.X = description.X = Padding;
            title.Y = Padding;
            addChild(background);
            addChild(title);
            addChild(description);
        }

        /// <summary>Shows the data with the box's bottom left corner at (x, y) (Above is the only position).</summary>
        internal void Show(ToolTipData data, int x, int y, Position position)
        {
            title.SetText(data.Title, "Tiamat18");
            description.SetText(data.Description, "Tiamat14");
            description.Y = title.Y + title.TextHeight + Padding / 2;
            background.Width = WrapWidth + 2 * Padding;
            background.Height = description.Y + description.TextHeight + Padding;
            X = x;
            Y = y - background.Height;
        }

        public enum Position
        {
            Above
        }
    }
}
