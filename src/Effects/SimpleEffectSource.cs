namespace CrusadersGame.Effects
{
    public class SimpleEffectSource : IEffectSource
    {
        public SimpleEffectSource(string name) { }
    }
}
