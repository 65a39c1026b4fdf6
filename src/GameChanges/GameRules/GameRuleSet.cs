using System.Collections.Generic;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameChanges.GameRules
{
    public class GameRuleSet
    {
        public Dictionary<int, MonsterEffectList> MonsterEffects { get; private set; }
        public RandomEffectWhenMonsterKilledRule? RandomEffectWhenMonsterKilled { get; private set; }
        public MonsterBaseStats MonsterBaseStats { get; private set; }
        public Pair<double, double> RandomAttackDamageMult { get; private set; }
    }
}
