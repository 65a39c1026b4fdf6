using System;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.UIComponents
{
    public class GenericDialogBackground : Drawable
    {
        public GenericDialogBackground(string title, int width, int height, Action onClose, bool flagA, bool flagB) { }
        public float TitleBoxHeight { get; private set; }
        public float BackgroundHeight { get; private set; }
        public void Layout(int width, int height) { throw new NotImplementedException(); }
    }
}
