namespace CrusadersGame.GameChanges.GameRules
{
    public class MonsterBaseStats
    {
        public double PowerBoostGrowthRate { get; set; }
        public float PowerBoostTime { get; set; }
    }
}
