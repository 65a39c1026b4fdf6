using System.Collections.Generic;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.Formations.Character
{
    /// <summary>
    /// Ranged attack: at the hit frame the figure shoots the attack's projectiles, one per target
    /// in turn; each hit lands on impact, and the attack finishes once all have landed.
    /// </summary>
    public class FormationCharacterAnimationRangedAttack : FormationCharacterAnimationAttack
    {
        private const float WaitSeconds = 1f / 30;

        private int flying;
        /// <summary>Counts the ends of the animation, so a shot still flying from a cancelled one lands without effect.</summary>
        private int volley;

        protected override void Play()
        {
            flying = 0;
            Swing(Shoot, FinishWhenLanded);
        }

        private void Shoot()
        {
            List<MonsterTarget> alive = AliveTargets();
            if (alive.Count == 0)
            {
                return;
            }
            int count = Attack.AttackDef.AnimationInfo.GetProjectileCount(Attack.AttackDef);
            for (int i = 0; i < count; i++)
            {
                Fire(alive[i % alive.Count]);
            }
        }

        private void Fire(MonsterTarget target)
        {
            TargetInfo hit = QueueHit(target);
            int firedIn = volley;
            CrusadersGameController controller = Character.Controller;
            flying++;
            target.UpdatePosition();
            ProjectileManager.Instance.FireProjectile(controller, Attack.Source, Attack.AttackDef.AnimationInfo.ProjectileName, (int)Character.X, (int)Character.Y,
                controller.GameScreen.CharacterLayer, target, (landedOn, projectile) =>
                {
                    if (firedIn == volley)
                    {
                        flying--;
                        Hit(hit, projectile);
                    }
                }, null);
        }

        private void FinishWhenLanded()
        {
            if (flying > 0)
            {
                Wait(WaitSeconds, FinishWhenLanded);
                return;
            }
            Finish(true);
        }

        protected override void Stopped()
        {
            volley++;
            base.Stopped();
        }
    }
}
