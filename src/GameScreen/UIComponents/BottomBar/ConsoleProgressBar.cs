using System;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.UIComponents.BottomBar
{
    public class ConsoleProgressBar : Drawable
    {
        public ConsoleProgressBar(string backgroundGraphic, string barGraphic, string borderGraphic) { }
        public void Layout(int width, int height) { throw new NotImplementedException(); }
        public void Update(float timeElapsed) { throw new NotImplementedException(); }
        public void OverrideText(string text, string font) { throw new NotImplementedException(); }
        public void UpdateBar(float value, bool animate) { throw new NotImplementedException(); }
    }
}
