namespace CrusadersGame.GameScreen
{
    /// <summary>Link of a chain of target / projectile-count overrides; this plain one overrides nothing.</summary>
    public class MonsterSpecialHandlerOverrides
    {
        public MonsterSpecialHandlerOverrides NextOverrides { get; set; }

        /// <summary>Target to use instead of the usual one (null = the usual one).</summary>
        public Target GetNextTarget()
        {
            return null;
        }

        /// <summary>Number of targets (null = the attack's own count).</summary>
        public int? GetNumTargets()
        {
            return null;
        }
    }
}
