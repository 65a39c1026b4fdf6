using System;
using System.Collections.Generic;
using CrusadersGame.Effects;
using CrusadersGame.GameScreen;

namespace CrusadersGame.Defs
{
    public class AttackDef
    {
        public int ID { get; set; }
        public bool IsUltimate { get; set; }
        public AttackTarget Target { get; set; }
        public int NumTargetsBase { get; set; }
        public AttackAnimationInfo AnimationInfo { get; set; }
        public AttackDef ChainedAttackDef { get; set; }
        public List<string> DamageTypes { get; set; }
        public float CooldownTimer { get; set; }
        public float CooldownTime { get; set; }
        public bool Ready { get; set; }
        public bool Active { get; set; }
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
            public AttackType Type { get; set; }
            public string Animation { get; set; }
            public AnimationSequencesDef CustomSequences { get; set; }
            public List<AttackFrameSequence> AttackFrameSequences { get; set; }
            public AttackFrameSequence GetAttackFrameSequence(int index, bool flag) { throw new NotImplementedException(); }
            public string ProjectileName { get; set; }
            public int GetProjectileCount(AttackDef attack) { throw new NotImplementedException(); }
            public float StunOnHit { get; set; }
            public double? StunChance { get; set; }
            public int? StunGraphic { get; set; }
            public DamageOverTimeData DoT { get; set; }

            public enum AttackType
            {
                MELEE, RANGED, STRIX_ULT, NRAKK_ULT
            }
        }

        public class AttackFrameSequence
        {
            public Dictionary<string, object> AllData { get; set; }
            public Dictionary<string, EffectDef> EffectFrames { get; set; }
            public List<EffectDef> EffectsOnMonstersBeforeDamage { get; set; }
            public List<EffectDef> EffectsOnMonstersAfterDamage { get; set; }
        }

        public class DamageOverTimeData
        {
            public float Time;
            public float TickTime;
            public double PercentOfAttackDamage { get; set; }
        }
    }
}
