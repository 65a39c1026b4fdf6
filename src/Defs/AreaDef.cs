using System;
using System.Collections.Generic;

namespace CrusadersGame.Defs
{
    public class AreaDef
    {
        public MonsterDef CreateMonsterDef(int monsterId, Dictionary<string, object> properties) { throw new NotImplementedException(); }
    }
}
