/*
 * Wraps a Monster for attacks. Every action checks the monster first, so after ClearTargetMonster,
 * Damage returns an empty result and dots and stuns do nothing. Queued damage goes to a shared
 * QueuedDamageHelper instead of to the monster.
 */
using CrusadersGame.Defs;
using CrusadersGame.Effects;

namespace CrusadersGame.GameScreen
{
    /// <summary>A handle on a monster that attacks aim at; it relays damage, damage over time and stuns to it while it lives.</summary>
    public class MonsterTarget : Target
    {
        /// <summary>
        /// This is the queue given by the creator. QueueDamage and UnqueueDamage only pass through
        /// to it.
        /// </summary>
        private readonly QueuedDamageHelper damageHelper;

        public MonsterTarget(Monster monster, QueuedDamageHelper damageHelper)
        {
            TargetMonster = monster;
            this.damageHelper = damageHelper;
        }

        public Monster TargetMonster { get; private set; }
        public bool HasRealMonster { get { return TargetMonster != null; } }
        /// <summary>
        /// This is false once the monster is cleared, whatever the monster's own state was.
        /// </summary>
        public bool AvailableForEffects { get { return TargetMonster != null && TargetMonster.AvailableForEffects; } }

        public void ClearTargetMonster()
        {
            TargetMonster = null;
        }

        /// <summary>Follows the monster; the last place stays when it is gone.</summary>
        public void UpdatePosition()
        {
            if (TargetMonster != null)
            {
                X = TargetMonster.X;
                Y = TargetMonster.Y;
            }
        }

        public bool DamageWillHit()
        {
            // All six conditions must hold. For example, an indestructible or click-damage-only
            // monster takes no damage by this path.
            return TargetMonster != null && TargetMonster.Active && TargetMonster.IsAlive && TargetMonster.Attackable
                && !TargetMonster.Indestructible && !TargetMonster.ClickDamageOnly;
        }

        public DamageResult Damage(double amount, int numUniqueHits, IEffectSource source, Monster.CustomDamagePopup? customPopup = null)
        {
            if (!DamageWillHit())
            {
                // The default struct has Hit and Killed false and NumUniqueHits 0.
                return new DamageResult();
            }
            // The hit effect plays with the full amount before the damage is applied.
            TargetMonster.DoMonsterHitEffect(amount);
            // This damage always counts as DPS. The bool returned by DamageMonster becomes Killed.
            bool killed = TargetMonster.DamageMonster(amount, Monster.MonsterDamageCategory.DPS, numUniqueHits, source, true, customPopup);
            return new DamageResult { Hit = true, Killed = killed, NumUniqueHits = numUniqueHits };
        }

        public QueuedDamageToken QueueDamage(double amount, int numUniqueHits, Target source, double? time)
        {
            // Unlike Damage, queueing runs no DamageWillHit check. The token returned is the one
            // UnqueueDamage takes back.
            return damageHelper.Add(amount, numUniqueHits, time);
        }

        public void UnqueueDamage(QueuedDamageToken token)
        {
            damageHelper.Remove(token);
        }

        public void AddDot(AttackDef.DamageOverTimeData dot, HeroAttackInstance.AttackSource source, double damage)
        {
            if (TargetMonster != null)
            {
                TargetMonster.AddDot(dot, source, damage);
            }
        }

        public void Stun(float seconds, int? stunGraphic)
        {
            if (TargetMonster != null)
            {
                TargetMonster.Stun(seconds, stunGraphic);
            }
        }
    }
}
