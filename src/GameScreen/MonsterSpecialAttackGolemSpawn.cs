namespace CrusadersGame.GameScreen
{
    /// <summary>The "golem_spawn" special attack; no monster of this slice uses it, so it keeps the plain behaviour of its base.</summary>
    public class MonsterSpecialAttackGolemSpawn : MonsterSpecialAttackHandler, IMonsterOverrides
    {
        public MonsterSpecialAttackGolemSpawn(CrusadersGameController controller) : base(controller)
        {
        }

        /// <summary>Overrides for a monster with this handler: none (null target and count).</summary>
        public MonsterSpecialHandlerOverrides GetOverrides(Monster monster, CrusadersGameController controller)
        {
            return new MonsterSpecialHandlerOverrides();
        }
    }
}
