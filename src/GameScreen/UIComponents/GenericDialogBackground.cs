using System;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.UIComponents
{
    /// <summary>A dialog's background: a box, a title box across its top edge and a Close button at its top right.</summary>
    public class GenericDialogBackground : Drawable
    {
        private const int TitlePadding = 30;
        private const int CloseMargin = 8;

        private readonly Drawable background = new Drawable("BGStandard");
        private readonly Drawable titleBox = new Drawable("UI_TitleBox");
        private readonly Drawable titleText = new Drawable();
        private readonly DrawableButton closeButton = new DrawableButton("Button_SimpleBlue", "Close");

        /// <summary>The meaning of the two flags is not known; they change nothing.</summary>
        public GenericDialogBackground(string title, int width, int height, Action onClose, bool flagA, bool flagB)
        {
            background.NineRect = DefaultNineRect;
            titleBox.NineRect = DefaultNineRect;
            titleText.SetText(title, "Tiamat26");
            titleText.MouseEnabled = false;
            closeButton.OnClick = onClose;
            TitleBoxHeight = 50;
            addChild(background);
            addChild(titleBox);
            addChild(titleText);
            addChild(closeButton);
            Layout(width, height);
        }

        public float TitleBoxHeight { get; private set; }
        public float BackgroundHeight { get; private set; }

        /// <summary>The box fills width x height; the title box is centred on its top edge.</summary>
        public void Layout(int width, int height)
        {
            background.Width = width;
            background.Height = height;
            BackgroundHeight = height;

            titleBox.Width = titleText.TextWidth + 2 * TitlePadding;
            titleBox.Height = TitleBoxHeight;
            titleBox.X = (width - titleBox.Width) / 2f;
            titleBox.Y = -TitleBoxHeight / 2f;
            titleText.X = (width - titleText.TextWidth) / 2f;
            titleText.Y = titleBox.Y + (TitleBoxHeight - titleText.TextHeight) / 2f;

            closeButton.X = width - closeButton.Width - CloseMargin;
            closeButton.Y = CloseMargin;
        }
    }
}
