using System;
using CrusadersGame.Defs;
using CrusadersGame.Effects;

namespace CrusadersGame.GameScreen
{
    public class MonsterTarget : Target
    {
        public MonsterTarget(Monster monster, QueuedDamageHelper damageHelper) { }
        public Monster TargetMonster { get; private set; }
        public bool HasRealMonster { get { throw new NotImplementedException(); } }
        public bool AvailableForEffects { get { throw new NotImplementedException(); } }
        public void ClearTargetMonster() { throw new NotImplementedException(); }
        public void UpdatePosition() { throw new NotImplementedException(); }
        public bool DamageWillHit() { throw new NotImplementedException(); }
        public DamageResult Damage(double amount, int numUniqueHits, IEffectSource source, Monster.CustomDamagePopup? customPopup = null) { throw new NotImplementedException(); }
        public QueuedDamageToken QueueDamage(double amount, int numUniqueHits, Target source, double? time) { throw new NotImplementedException(); }
        public void UnqueueDamage(QueuedDamageToken token) { throw new NotImplementedException(); }
        public void AddDot(AttackDef.DamageOverTimeData dot, HeroAttackInstance.AttackSource source, double damage) { throw new NotImplementedException(); }
        public void Stun(float seconds, int? stunGraphic) { throw new NotImplementedException(); }
    }
}
