/*
 * A struct pairing effect definitions with monster ids; both lists start null.
 */
using System.Collections.Generic;
using CrusadersGame.Defs;

namespace CrusadersGame.GameChanges.GameRules
{
    public struct RandomEffectWhenMonsterKilledRule
    {
        public List<EffectDef> Effects;
        public List<int> MonsterIds;
    }
}
