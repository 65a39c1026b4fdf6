/*
 * Holds a list of MonsterEffect items behind a privately set property.
 */
using System.Collections.Generic;

namespace CrusadersGame.GameChanges.GameRules
{
    public class MonsterEffectList
    {
        public List<MonsterEffect> Effects { get; private set; }
    }
}
