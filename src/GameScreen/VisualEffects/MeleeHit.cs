using System;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.VisualEffects
{
    public class MeleeHit
    {
        public void Play(int x, int y, Action onComplete, Drawable layer, float z) { throw new NotImplementedException(); }
    }
}
