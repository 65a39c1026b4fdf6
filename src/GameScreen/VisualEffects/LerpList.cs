using System;

namespace CrusadersGame.GameScreen.VisualEffects
{
    public class LerpList<T>
    {
        public void Add(T value, float time) { throw new NotImplementedException(); }
    }
}
