using CrusadersGame.Effects;

namespace CrusadersGame.GameScreen.Background
{
    public class BackgroundRegion
    {
        public string Effect { get; private set; }
        public float Value { get; private set; }
    }
}
