using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.Formations.Character
{
    /// <summary>
    /// Base of the attack animations: the attack they play for, its targets and base damage, the
    /// damage announced on each target until the hit lands, and the figure's swing and jumps.
    /// </summary>
    public abstract class FormationCharacterAnimationAttack : FormationCharacterAnimation
    {
        /// <summary>Seconds a jump to a target or back to the seat takes.</summary>
        protected const float JumpSeconds = 0.2f;
        /// <summary>How far from a monster the figure stands to hit it.</summary>
        protected const float StandOff = 50;
        private const float FrameSeconds = 1f / 30;
        /// <summary>Frames of an attack sequence (the placeholder graphics have 10).</summary>
        private const int SwingFrames = 10;

        private static readonly AnimationSequencesDef NoSequences = new AnimationSequencesDef(new Dictionary<string, object>());

        private readonly List<TargetInfo> queued = new List<TargetInfo>();
        private CharacterTarget source;

        /// <summary>The attack's frame sequence whose hit is being processed.</summary>
        public AttackDef.AttackFrameSequence RunningAttackSequence { get; protected set; }

        protected AnimationSequencesDef Sequences { get; private set; }
        protected HeroAttackInstance Attack { get; private set; }
        protected MonsterTargetSource Targets { get; private set; }
        protected double BaseDamage { get; private set; }

        internal void Start(AnimationSequencesDef sequences, HeroAttackInstance attack, MonsterTargetSource targets, double baseDamage, Action<bool> onFinished)
        {
            Sequences = sequences ?? NoSequences;
            Attack = attack;
            Targets = targets;
            BaseDamage = baseDamage;
            RunningAttackSequence = attack.AttackDef.AnimationInfo.GetAttackFrameSequence(0, false);
            queued.Clear();
            Begin(onFinished);
            Play();
        }

        /// <summary>Sets off the animation's first step.</summary>
        protected abstract void Play();

        /// <summary>The targets still alive, nearest the party first.</summary>
        protected List<MonsterTarget> AliveTargets()
        {
            if (Targets == null)
            {
                return new List<MonsterTarget>();
            }
            return Targets.Targets.Where(target => target.DamageWillHit()).ToList();
        }

        /// <summary>Announces the hit on the monster (the swing or shot starts).</summary>
        protected TargetInfo QueueHit(MonsterTarget target)
        {
            if (source == null)
            {
                source = new CharacterTarget(Character);
            }
            var info = new TargetInfo(target, 1);
            info.QueuedDamage = Attack.QueueDamage(info, BaseDamage, 1, source);
            queued.Add(info);
            return info;
        }

        /// <summary>Lands the announced hit, or only drops it when the monster can no longer be hit.</summary>
        protected void Hit(TargetInfo info, Projectile projectile = null)
        {
            queued.Remove(info);
            if (info.Target.DamageWillHit())
            {
                Attack.DamageMonsterTarget(info, BaseDamage, 1, projectile);
            }
            else
            {
                Unqueue(info);
            }
        }

        /// <summary>Plays the attack sequence: hit at its hit frame, then at its end the sequence is reported finished and done is called.</summary>
        protected void Swing(Action hit, Action done)
        {
            PlaySequence(Sequences.Attack);
            int hitFrame = Math.Min(Sequences.HitFrame, SwingFrames);
            Wait(hitFrame * FrameSeconds, () =>
            {
                hit();
                Wait((SwingFrames - hitFrame) * FrameSeconds, () =>
                {
                    Attack.AnimationSequenceFinished(RunningAttackSequence);
                    done();
                });
            });
        }

        protected void JumpTo(float x, float y, Action done)
        {
            PlaySequence(Sequences.Walk);
            MoveTo(x, y, JumpSeconds, done);
        }

        /// <summary>Jumps back to the seat, then the attack is finished.</summary>
        protected void JumpBackAndFinish()
        {
            JumpTo(Character.ParentSlot.SlotBasePosition.x, Character.ParentSlot.SlotBasePosition.y, () =>
            {
                PlaySequence(Sequences.Idle);
                Finish(true);
            });
        }

        protected override void Stopped()
        {
            foreach (TargetInfo info in queued)
            {
                Unqueue(info);
            }
            queued.Clear();
        }

        private static void Unqueue(TargetInfo info)
        {
            info.Target.UnqueueDamage(info.QueuedDamage);
            info.QueuedDamage = null;
        }

        /// <summary>One target of the running attack and the damage announced on it.</summary>
        public class TargetInfo
        {
            public TargetInfo(MonsterTarget target, double damageModifier)
            {
                Target = target;
                DamageModifier = damageModifier;
            }

            public MonsterTarget Target { get; private set; }
            /// <summary>Factor on the attack's damage for this target (1 for the main target).</summary>
            public double DamageModifier { get; private set; }
            public QueuedDamageToken QueuedDamage { get; set; }
        }
    }
}
