using System.Collections.Generic;

namespace CrusadersGame.Defs
{
    /// <summary>One key of an effect definition: the key, its amount and its data.</summary>
    public class EffectKeyParams
    {
        public EffectKeyParams(string key, double amount, Dictionary<string, object> data)
        {
            Def = EffectKeyDef.Get(key);
            OriginalEffectKey = key;
            Amount = amount;
            Data = data;
        }

        public EffectKeyDef Def { get; private set; }
        public Dictionary<string, object> Data { get; private set; }
        public string OriginalEffectKey { get; private set; }
        internal double Amount { get; private set; }
    }
}
