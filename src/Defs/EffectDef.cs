using System;
using System.Collections.Generic;

namespace CrusadersGame.Defs
{
    public class EffectDef
    {
        public int ID { get; private set; }
        public List<EffectKeyParams> EffectKeyParams { get; private set; }
        public EffectKeyParams BaseEffectKeyParams { get; private set; }
        public static EffectDef GetEffectDefFromString(string effectString, Dictionary<string, object> data) { throw new NotImplementedException(); }
    }
}
