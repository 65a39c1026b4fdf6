using System;
using System.Collections.Generic;

namespace CrusadersGame.Defs
{
    public class CrusadersGameDataSet
    {
        public static CrusadersGameDataSet Instance { get; internal set; }
        public string GetTextDefineByKey(string key) { throw new NotImplementedException(); }
        public EffectDef GetEffectDefByID(int id) { throw new NotImplementedException(); }
        public HeroDef GetHeroDefByID(int id) { throw new NotImplementedException(); }
        public ChestTypeDef GetChestTypeDefByID(int id) { throw new NotImplementedException(); }
        public ResetCurrencyDef GetResetCurrencyDefByID(int id) { throw new NotImplementedException(); }
        public IEnumerable<ResetCurrencyDef> ResetCurrencyDefines { get; private set; }
        public List<NewsDef> NewsDefines { get; private set; }
    }
}
