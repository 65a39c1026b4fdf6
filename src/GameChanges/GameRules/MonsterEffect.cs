using System.Collections.Generic;

namespace CrusadersGame.GameChanges.GameRules
{
    public class MonsterEffect
    {
        public bool StartAtDeath { get; set; }
        public string Targets { get; set; }
        public string EffectString { get; set; }
        public Dictionary<string, object> Data { get; set; }
        public double? PersistAfterDeathSeconds { get; set; }
    }
}
