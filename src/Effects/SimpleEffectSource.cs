namespace CrusadersGame.Effects
{
    /// <summary>An effect source known only by its name.</summary>
    public class SimpleEffectSource : IEffectSource
    {
        public SimpleEffectSource(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }
    }
}
