using System;

namespace CrusadersGame.GameScreen
{
    public class MonsterSpecialHandlerOverrides
    {
        public MonsterSpecialHandlerOverrides NextOverrides { get; set; }
        public Target GetNextTarget() { throw new NotImplementedException(); }
        public int? GetNumTargets() { throw new NotImplementedException(); }
    }
}
