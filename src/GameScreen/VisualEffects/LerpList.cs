using System.Collections.Generic;

namespace CrusadersGame.GameScreen.VisualEffects
{
    /// <summary>Key-framed value over a particle's life: keys of (value, life fraction).</summary>
    public class LerpList<T>
    {
        private readonly List<Key> keys = new List<Key>();

        /// <summary>Adds a key at a fraction of the life (0 = born, 1 = gone).</summary>
        public void Add(T value, float time)
        {
            keys.Add(new Key(value, time));
        }

        private struct Key
        {
            public readonly T Value;
            public readonly float Time;

            public Key(T value, float time)
            {
                Value = value;
                Time = time;
            }
        }
    }
}
