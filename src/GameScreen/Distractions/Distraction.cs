using System;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.Distractions
{
    public class Distraction
    {
        public bool Active { get; private set; }
        public Drawable Graphic { get; private set; }
        public void SimulateClick() { throw new NotImplementedException(); }
    }
}
