using System;
using System.Collections.Generic;

namespace CrusadersGame.Defs
{
    public class EffectDef
    {
        public int ID { get; set; }
        public List<EffectKeyParams> EffectKeyParams { get; set; }
        public EffectKeyParams BaseEffectKeyParams { get; set; }
        public static EffectDef GetEffectDefFromString(string effectString, Dictionary<string, object> data) { throw new NotImplementedException(); }
    }
}
