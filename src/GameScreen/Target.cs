namespace CrusadersGame.GameScreen
{
    public abstract class Target
    {
        public float X { get; set; }
        public float Y { get; set; }

        public struct DamageResult
        {
            public bool Hit;
            public bool Killed;
            public int NumUniqueHits;
        }
    }
}
