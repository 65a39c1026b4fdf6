/*
 * A live effect with three tunable parameters: the outline color, the number of passes and an
 * alpha cutoff.
 */
using UnityEngine;
using UnityGameEngine.Display.LiveEffects;

namespace CrusadersGame.GameScreen.VisualEffects
{
    public class OutlineEffect : LiveEffect
    {
        public LiveEffectParameter<Color> Color { get; } = new LiveEffectParameter<Color>();
        public LiveEffectParameter<float> Passes { get; } = new LiveEffectParameter<float>();
        public LiveEffectParameter<float> AlphaCutoff { get; } = new LiveEffectParameter<float>();
    }
}
