using CrusadersGame.Effects;

namespace CrusadersGame.GameScreen.Background
{
    public class BackgroundRegion
    {
        public string Effect { get; set; }
        public float Value { get; set; }
    }
}
