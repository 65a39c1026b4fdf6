using System;
using UnityGameEngine.Display;

namespace CrusadersGame.Dialogs.BlessingsStore.Convert
{
    public class BlessingConvertNote : Drawable
    {
        public void Init(string mainText, string mainFont, string secondaryText, string secondaryFont) { throw new NotImplementedException(); }
        public void Layout(int width, int height) { throw new NotImplementedException(); }
        public float GetHeight() { throw new NotImplementedException(); }
    }
}
