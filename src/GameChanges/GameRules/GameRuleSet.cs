using System.Collections.Generic;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameChanges.GameRules
{
    public class GameRuleSet
    {
        public Dictionary<int, MonsterEffectList> MonsterEffects { get; set; }
        public RandomEffectWhenMonsterKilledRule? RandomEffectWhenMonsterKilled { get; set; }
        public MonsterBaseStats MonsterBaseStats { get; set; }
        public Pair<double, double> RandomAttackDamageMult { get; set; }
    }
}
