using UnityEngine;
using UnityGameEngine.Display.LiveEffects;

namespace CrusadersGame.GameScreen.VisualEffects
{
    public class OutlineEffect : LiveEffect
    {
        public LiveEffectParameter<Color> Color { get; set; }
        public LiveEffectParameter<float> Passes { get; set; }
        public LiveEffectParameter<float> AlphaCutoff { get; set; }
    }
}
