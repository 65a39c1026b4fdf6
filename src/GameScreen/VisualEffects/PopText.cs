using System;
using UnityEngine;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.VisualEffects
{
    public class PopText
    {
        public void Play(string text, Color color, int x, int y, Action onComplete, Drawable layer, float delay, string font) { throw new NotImplementedException(); }
        public void SetDepth(int depth) { throw new NotImplementedException(); }
    }
}
