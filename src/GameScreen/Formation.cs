using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using UnityEngine;

namespace CrusadersGame.GameScreen
{
    public class Formation
    {
        public IEnumerable<FormationSlot> Slots { get; set; }
        public int NumAliveHeroes { get; set; }
        public Rect FormationBounds { get; set; }
        public IEnumerable<FormationSlot> GetAttackTargets(AttackDef.AttackTarget target) { throw new NotImplementedException(); }
    }
}
