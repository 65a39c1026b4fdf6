/*
 * Builds a campaign's rule values from one data dictionary; only the monster base stats are read,
 * by handing the dictionary to MonsterBaseStats.
 */
using System.Collections.Generic;
using CrusadersGame.Defs;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameChanges.GameRules
{
    /// <summary>The campaign's rules: the monsters' base stats; this slice has no other rule changes.</summary>
    public class GameRuleSet
    {
        public GameRuleSet(Dictionary<string, object> data)
        {
            // The whole dictionary is passed on, so the power-boost keys sit at its top level.
            MonsterBaseStats = new MonsterBaseStats(data);
        }

        public Dictionary<int, MonsterEffectList> MonsterEffects { get; private set; }
        public RandomEffectWhenMonsterKilledRule? RandomEffectWhenMonsterKilled { get; private set; }
        public MonsterBaseStats MonsterBaseStats { get; private set; }
        public Pair<double, double> RandomAttackDamageMult { get; private set; }
    }
}
