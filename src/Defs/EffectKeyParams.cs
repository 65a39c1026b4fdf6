using System.Collections.Generic;

namespace CrusadersGame.Defs
{
    public class EffectKeyParams
    {
        public EffectKeyDef Def { get; set; }
        public Dictionary<string, object> Data { get; set; }
        public string OriginalEffectKey { get; set; }
    }
}
