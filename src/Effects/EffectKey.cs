using System;
using System.Collections.Generic;
using CrusadersGame.GameScreen;

namespace CrusadersGame.Effects
{
    public class EffectKey
    {
        public Dictionary<string, object> Data { get; private set; }
        public IEffectSource Source { get; private set; }
        public Effect ParentEffect { get; private set; }
        public EffectKeyHandler ParentEffectKeyHandler { get; private set; }
        public double Amount { get; set; }
        public double BonusMult { get; private set; }
        public double GetDefaultComputedAmount() { throw new NotImplementedException(); }
        public double GetComputedAmount(string field, EffectKeyQueryParams queryParams, object target) { throw new NotImplementedException(); }
        public T GetActiveEffectKeyHandler<T>(CrusadersGameController controller, bool flagA, bool flagB) where T : class { throw new NotImplementedException(); }
    }
}
