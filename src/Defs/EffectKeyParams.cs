using System.Collections.Generic;

namespace CrusadersGame.Defs
{
    public class EffectKeyParams
    {
        public EffectKeyDef Def { get; private set; }
        public Dictionary<string, object> Data { get; private set; }
        public string OriginalEffectKey { get; private set; }
    }
}
