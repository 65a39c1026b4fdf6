using System;
using UnityEngine;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.VisualEffects
{
    public class DamageText
    {
        public Drawable Clip { get; private set; }
        public void Play(double amount, Color color, int x, int y, Action onComplete, Drawable layer, Drawable follow, int? customGraphicId = null) { throw new NotImplementedException(); }
        public void Play(string text, Color color, int x, int y, Action onComplete, Drawable layer, Drawable follow, int? customGraphicId = null) { throw new NotImplementedException(); }
        public void AddDamage(double amount) { throw new NotImplementedException(); }
    }
}
