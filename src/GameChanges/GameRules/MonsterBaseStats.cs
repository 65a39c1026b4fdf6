namespace CrusadersGame.GameChanges.GameRules
{
    public class MonsterBaseStats
    {
        public double PowerBoostGrowthRate { get; private set; }
        public float PowerBoostTime { get; private set; }
    }
}
