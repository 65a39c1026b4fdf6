using System;
using System.Collections.Generic;
using CrusadersGame.Effects;
using CrusadersGame.GameScreen;

namespace CrusadersGame.Defs
{
    public class AttackDef
    {
        public int ID { get; private set; }
        public bool IsUltimate { get; private set; }
        public AttackTarget Target { get; private set; }
        public int NumTargetsBase { get; private set; }
        public AttackAnimationInfo AnimationInfo { get; private set; }
        public AttackDef ChainedAttackDef { get; private set; }
        public List<string> DamageTypes { get; private set; }
        public float CooldownTimer { get; set; }
        public float CooldownTime { get; private set; }
        public bool Ready { get { throw new NotImplementedException(); } }
        public bool Active { get; private set; }
        public void Activate() { throw new NotImplementedException(); }
        public void Deactivate() { throw new NotImplementedException(); }
        public double GetBaseCooldownTimeForDamage(ActiveCampaignData campaign) { throw new NotImplementedException(); }
        public static Func<EffectKey, bool> GetOptionalAttackIdsFilterFunc(AttackDef attackDef) { throw new NotImplementedException(); }

        public enum AttackTarget
        {
            NONE, GROUND, CHAINSOURCE, FRONT, FRONT_2_COL
        }

        public class AttackAnimationInfo
        {
            public AttackType Type { get; private set; }
            public string Animation { get; private set; }
            public AnimationSequencesDef CustomSequences { get; private set; }
            public List<AttackFrameSequence> AttackFrameSequences { get; private set; }
            public AttackFrameSequence GetAttackFrameSequence(int index, bool flag) { throw new NotImplementedException(); }
            public string ProjectileName { get; private set; }
            public int GetProjectileCount(AttackDef attack) { throw new NotImplementedException(); }
            public float StunOnHit { get; private set; }
            public double? StunChance { get; private set; }
            public int? StunGraphic { get; private set; }
            public DamageOverTimeData DoT { get; private set; }

            public enum AttackType
            {
                MELEE, RANGED, STRIX_ULT, NRAKK_ULT
            }
        }

        public class AttackFrameSequence
        {
            public Dictionary<string, object> AllData { get; private set; }
            public Dictionary<string, EffectDef> EffectFrames { get; private set; }
            public List<EffectDef> EffectsOnMonstersBeforeDamage { get; private set; }
            public List<EffectDef> EffectsOnMonstersAfterDamage { get; private set; }
        }

        public class DamageOverTimeData
        {
            public float Time;
            public float TickTime;
            public double PercentOfAttackDamage { get; private set; }
        }
    }
}
