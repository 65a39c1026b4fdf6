using System.Collections.Generic;
using System.Linq;
using CrusadersGame.GameScreen;
using UnityEngine;

namespace CrusadersGame.GameScreen.Formations.Character
{
    /// <summary>The default melee attack: the figure jumps to its target, hits it at the hit frame and jumps back.</summary>
    public class FormationCharacterAnimationJumpAttack : FormationCharacterAnimationAttack
    {
        private readonly List<TargetInfo> hits = new List<TargetInfo>();

        protected override void Play()
        {
            hits.Clear();
            foreach (MonsterTarget target in HitTargets())
            {
                hits.Add(QueueHit(target));
            }
            if (hits.Count == 0)
            {
                JumpBackAndFinish();
                return;
            }
            hits[0].Target.UpdatePosition();
            Vector2 stand = StandAt(hits[0].Target);
            JumpTo(stand.x, stand.y, () => Swing(() => hits.ForEach(hit => Hit(hit)), JumpBackAndFinish));
        }

        /// <summary>The monsters the swing hits: the first one still alive.</summary>
        protected virtual IEnumerable<MonsterTarget> HitTargets()
        {
            return AliveTargets().Take(1);
        }

        /// <summary>Where the figure stands to hit the monster: just in front of it.</summary>
        protected virtual Vector2 StandAt(MonsterTarget target)
        {
            return new Vector2(target.X - StandOff, target.Y);
        }
    }
}
