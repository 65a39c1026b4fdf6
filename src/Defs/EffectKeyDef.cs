using System;

namespace CrusadersGame.Defs
{
    public class EffectKeyDef
    {
        public string Key { get; private set; }
        public string AmountFuncName { get; private set; }
        public static TimeStackType GetTimeStackType(string name) { throw new NotImplementedException(); }

        public enum TimeStackType
        {
        }
    }
}
