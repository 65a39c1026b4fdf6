using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using CrusadersGame.GameScreen.Formations.Character;

namespace CrusadersGame.GameScreen
{
    /// <summary>The monsters a hero attack aims at: up to its number of targets, those nearest the party first.</summary>
    public class MonsterTargetSource
    {
        public MonsterTargetSource(AttackDef attackDef, Area area, EffectKeyCollection heroEffects, FormationCharacter character)
        {
            Targets = area.ActiveMonsters
                .Where(monster => monster.IsAlive && monster.Attackable && !monster.Transitioning && !monster.ClickDamageOnly)
                .OrderBy(monster => monster.X)
                .Take(attackDef.NumTargetsBase)
                .Select(monster => monster.MonsterTarget)
                .ToList();
        }

        /// <summary>The targets still alive now.</summary>
        public int AliveTargetCount { get { return Targets.Count(target => target.DamageWillHit()); } }

        /// <summary>The targets chosen when the attack began.</summary>
        internal List<MonsterTarget> Targets { get; private set; }
    }
}
