using System;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.Distractions
{
    public class Distraction
    {
        public bool Active { get; set; }
        public Drawable Graphic { get; set; }
        public void SimulateClick() { throw new NotImplementedException(); }
    }
}
