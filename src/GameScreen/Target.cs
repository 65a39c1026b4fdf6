/*
 * Base of attack targets: a position that anyone can read and only subclasses can set, plus the
 * result struct that damage calls return.
 */
namespace CrusadersGame.GameScreen
{
    public abstract class Target
    {
        public float X { get; protected set; }
        public float Y { get; protected set; }

        public struct DamageResult
        {
            public bool Hit;
            public bool Killed;
            public int NumUniqueHits;
        }
    }
}
