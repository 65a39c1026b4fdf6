using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using UnityEngine;

namespace CrusadersGame.GameScreen
{
    public class Formation
    {
        public IEnumerable<FormationSlot> Slots { get; private set; }
        public int NumAliveHeroes { get { throw new NotImplementedException(); } }
        public Rect FormationBounds { get { throw new NotImplementedException(); } }
        public IEnumerable<FormationSlot> GetAttackTargets(AttackDef.AttackTarget target) { throw new NotImplementedException(); }
    }
}
