/*
 * Holds one monster effect's settings. Every setter is private, and nothing in this class assigns
 * them.
 */
using System.Collections.Generic;

namespace CrusadersGame.GameChanges.GameRules
{
    public class MonsterEffect
    {
        public bool StartAtDeath { get; private set; }
        public string Targets { get; private set; }
        public string EffectString { get; private set; }
        public Dictionary<string, object> Data { get; private set; }
        public double? PersistAfterDeathSeconds { get; private set; }
    }
}
