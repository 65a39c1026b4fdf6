using System;

namespace CrusadersGame.Defs
{
    public class EffectKeyDef
    {
        public string Key { get; set; }
        public string AmountFuncName { get; set; }
        public static TimeStackType GetTimeStackType(string name) { throw new NotImplementedException(); }

        public enum TimeStackType
        {
        }
    }
}
