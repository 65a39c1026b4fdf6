using System;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.UIComponents
{
    public class ConsoleCountingText : Drawable
    {
        public string Prefix { get; set; }
        public void SetValues(double value, double percent, bool animate, string font, string align) { throw new NotImplementedException(); }
    }
}
