namespace CrusadersGame.GameScreen
{
    /// <summary>The "devourer" special attack; no monster of this slice uses it, so it keeps the plain behaviour of its base.</summary>
    public class MonsterSpecialAttackDevourer : MonsterSpecialAttackHandler, IMonsterOverrides
    {
        public MonsterSpecialAttackDevourer(CrusadersGameController controller) : base(controller)
        {
        }

        /// <summary>Overrides for a monster with this handler: none (null target and count).</summary>
        public MonsterSpecialHandlerOverrides GetOverrides(Monster monster, CrusadersGameController controller)
        {
            return new MonsterSpecialHandlerOverrides();
        }
    }
}
