using UnityGameEngine.Display;

namespace CrusadersGame.Dialogs.BlessingsStore.Convert
{
    /// <summary>A two-line note: a main text and a secondary text under it, each in its own font.</summary>
    public class BlessingConvertNote : Drawable
    {
        private readonly Drawable mainText = new Drawable();
        private readonly Drawable secondaryText = new Drawable();

        public BlessingConvertNote()
        {
            addChild(mainText);
            addChild(secondaryText);
        }

        public void Init(string mainText, string mainFont, string secondaryText, string secondaryFont)
        {
            this.mainText.SetText(mainText, mainFont);
            this.secondaryText.SetText(secondaryText, secondaryFont);
        }

        /// <summary>Both texts wrap at the width; the secondary one sits under the main one.</summary>
        public void Layout(int width, int height)
        {
            mainText.TextAreaWidth = width;
            secondaryText.TextAreaWidth = width;
            secondaryText.Y = mainText.TextHeight + 4;
        }

        /// <summary>The height of both texts.</summary>
        public float GetHeight()
        {
            return secondaryText.Y + secondaryText.TextHeight;
        }
    }
}
