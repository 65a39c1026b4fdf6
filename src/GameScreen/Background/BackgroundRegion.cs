using CrusadersGame.Effects;

namespace CrusadersGame.GameScreen.Background
{
    /// <summary>Tagged region of a background: an effect ("knockback", "speed_multiplier", "stairs") and its value.</summary>
    public class BackgroundRegion
    {
        public string Effect { get; private set; }
        public float Value { get; private set; }
    }
}
