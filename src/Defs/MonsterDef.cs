using System;
using System.Collections.Generic;
using UnityEngine;

namespace CrusadersGame.Defs
{
    public class MonsterDef
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public List<string> Tags { get; set; }
        public int Graphic { get; set; }
        public float Scale { get; set; }
        public MonsterAnimationFrames AnimationFrames { get; set; }
        public List<AdditionalLayer> AdditionalLayers { get; set; }
        public List<DefaultOverlay> DefaultOverlays { get; set; }
        public Dictionary<string, object> Sounds { get; set; }
        public Dictionary<string, object> Properties { get; set; }
        public double MaxHealth { get; set; }
        public MonsterHealthType HealthType { get; set; }
        public double HealthMultiplier { get; set; }
        public double? OverrideHealthMultiplier { get; set; }
        public bool Boss { get; set; }
        public float HealthBarRangeY { get; set; }
        public double? HealthBarBottomOffsetY { get; set; }
        public double? UndeadRespawnTime { get; set; }
        public double? HealsAllMonstersPercent { get; set; }
        public double Speed { get; set; }
        public bool StaticMonster { get; set; }
        public Vector2? StaticPosition { get; set; }
        public Dictionary<string, object> BecomeStaticAt { get; set; }
        public Dictionary<string, object> WaitForMonsterDeath { get; set; }
        public Rect Footprint { get; set; }
        public bool Passable { get; set; }
        public AttackDef Attack { get; set; }
        public bool IsRanged { get; set; }
        public Vector2 AttackOffset { get; set; }
        public Vector2 ShootOffset { get; set; }
        public int ShootFrame { get; set; }
        public int? AttackFrame { get; set; }
        public double AttackDPS { get; set; }
        public double GetAttackDamage(AttackDef attack) { throw new NotImplementedException(); }
        public bool OneShotDamage { get; set; }
        public bool InstaWipe { get; set; }
        public string InstaKill { get; set; }
        public bool DiesAtFormation { get; set; }
        public bool DieAfterDamageHero { get; set; }
        public int? DieAfterDamageGraphicID { get; set; }
        public bool PowerBoosts { get; set; }
        public List<EffectDef> EffectsOnHit { get; set; }
        public List<EffectDef> EffectsWhenHit { get; set; }
        public bool HitStuns { get; set; }
        public bool AllowStun { get; set; }
        public bool ClickDamageOnly { get; set; }
        public bool StartClickDamageOnly { get; set; }
        public bool StartInvisible { get; set; }
        public double? RemoveInvisibleTimer { get; set; }
        public bool Indestructible { get; set; }
        public bool StartIndestructible { get; set; }
        public double? RemoveIndestructibleTimer { get; set; }
        public Dictionary<string, object> SpecialAbility { get; set; }
        public Dictionary<string, object> SpawnsOnDeath { get; set; }
        public IEnumerable<AdditionalMonsterEffects> GetOtherMonsterEffects() { throw new NotImplementedException(); }

        public enum MonsterHealthType
        {
            Normal, HitsBased, ArmorBased
        }

        public class AdditionalLayer
        {
            public int GraphicID;
            public float ZOffset;
        }

        public class DefaultOverlay
        {
            public int Graphic;
            public bool IsBottom;
            public float Scale;
            public float XOffset;
            public float YOffset;
        }

        public class MonsterAnimationFrames
        {
            public int Idle, Walk, Attack, GetHit, KOed;
        }
    }
}
