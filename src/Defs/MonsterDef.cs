using System;
using System.Collections.Generic;
using UnityEngine;

namespace CrusadersGame.Defs
{
    public class MonsterDef
    {
        public int ID { get; private set; }
        public string Name { get; private set; }
        public int Level { get; private set; }
        public List<string> Tags { get; private set; }
        public int Graphic { get; private set; }
        public float Scale { get; private set; }
        public MonsterAnimationFrames AnimationFrames { get; private set; }
        public List<AdditionalLayer> AdditionalLayers { get; private set; }
        public List<DefaultOverlay> DefaultOverlays { get; private set; }
        public Dictionary<string, object> Sounds { get; private set; }
        public Dictionary<string, object> Properties { get; private set; }
        public double MaxHealth { get; private set; }
        public MonsterHealthType HealthType { get; private set; }
        public double HealthMultiplier { get; private set; }
        public double? OverrideHealthMultiplier { get; private set; }
        public bool Boss { get; private set; }
        public float HealthBarRangeY { get; private set; }
        public double? HealthBarBottomOffsetY { get; private set; }
        public double? UndeadRespawnTime { get; private set; }
        public double? HealsAllMonstersPercent { get; private set; }
        public double Speed { get; private set; }
        public bool StaticMonster { get; private set; }
        public Vector2? StaticPosition { get; private set; }
        public Dictionary<string, object> BecomeStaticAt { get; private set; }
        public Dictionary<string, object> WaitForMonsterDeath { get; private set; }
        public Rect Footprint { get; set; }
        public bool Passable { get; set; }
        public AttackDef Attack { get; private set; }
        public bool IsRanged { get; private set; }
        public Vector2 AttackOffset { get; private set; }
        public Vector2 ShootOffset { get; private set; }
        public int ShootFrame { get; private set; }
        public int? AttackFrame { get; private set; }
        public double AttackDPS { get; set; }
        public double GetAttackDamage(AttackDef attack) { throw new NotImplementedException(); }
        public bool OneShotDamage { get; private set; }
        public bool InstaWipe { get; private set; }
        public string InstaKill { get; private set; }
        public bool DiesAtFormation { get; private set; }
        public bool DieAfterDamageHero { get; private set; }
        public int? DieAfterDamageGraphicID { get; private set; }
        public bool PowerBoosts { get; private set; }
        public List<EffectDef> EffectsOnHit { get; private set; }
        public List<EffectDef> EffectsWhenHit { get; private set; }
        public bool HitStuns { get; private set; }
        public bool AllowStun { get; private set; }
        public bool ClickDamageOnly { get; private set; }
        public bool StartClickDamageOnly { get; private set; }
        public bool StartInvisible { get; private set; }
        public double? RemoveInvisibleTimer { get; private set; }
        public bool Indestructible { get; private set; }
        public bool StartIndestructible { get; private set; }
        public double? RemoveIndestructibleTimer { get; private set; }
        public Dictionary<string, object> SpecialAbility { get; private set; }
        public Dictionary<string, object> SpawnsOnDeath { get; private set; }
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
