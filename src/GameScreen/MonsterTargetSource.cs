using System;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using CrusadersGame.GameScreen.Formations.Character;

namespace CrusadersGame.GameScreen
{
    public class MonsterTargetSource
    {
        public MonsterTargetSource(AttackDef attackDef, Area area, EffectKeyCollection heroEffects, FormationCharacter character) { }
        public int AliveTargetCount { get { throw new NotImplementedException(); } }
    }
}
