/*
 * Builds one spawn of a monster from its raw data, an area level and a campaign. Most fields come
 * from optional keys with defaults, while MaxHealth, AttackDPS and Gold are scaled to the level by
 * the campaign's exponential Curve. Each spawn builds its own instance, so the settable Footprint,
 * Passable and AttackDPS can change for one monster without touching the others; its AttackDef is
 * new per instance too. Nested lists come through CrusadersGameDataSet.ReadObjects and are empty
 * when their keys are missing, except EffectsOnHit and EffectsWhenHit, which stay null when
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>
    /// A monster as one spawn of it: its data, with its health, damage and gold worked out for an
    /// area level. Each spawn has its own copy, changed at run time (power boosts, footprint).
    /// </summary>
    public class MonsterDef
    {
        /// <summary>The monster's data at an area level, with the campaign's curves for health, attack and gold.</summary>
        public MonsterDef(Dictionary<string, object> data, int level, CampaignDef campaign)
        {
            ID = SafeRead.Int(data, "id");
            Name = SafeRead.GetString(data, "name");
            Level = level;
            Tags = SafeRead.ListString(data, "tags", new List<string>(), false);
            Graphic = SafeRead.Int(data, "graphic");
            // A missing or null scale gives 1.
            Scale = (float)(CrusadersGameDataSet.ReadNullable(data, "scale") ?? 1);
            AnimationFrames = new MonsterAnimationFrames(SafeRead.DictStrObj(data, "animation_frames"));
            Sounds = SafeRead.DictStrObj(data, "sounds") ?? new Dictionary<string, object>();
            Properties = SafeRead.DictStrObj(data, "properties") ?? new Dictionary<string, object>();
            HealthType = CrusadersGameDataSet.ReadEnum(data, "health_type", MonsterHealthType.Normal);
            HealthMultiplier = CrusadersGameDataSet.ReadNullable(data, "health_multiplier") ?? 1;
            OverrideHealthMultiplier = CrusadersGameDataSet.ReadNullable(data, "override_health_multiplier");
            // The override wins whenever it is present, even when it is 0, which would give a
            // MaxHealth of 0.
            double multiplier = OverrideHealthMultiplier ?? HealthMultiplier;
            // HitsBased health is the multiplier itself, with no level scaling. Normal and
            // ArmorBased use the curve: MonsterHealth 10, growth 1.1, level 3 and multiplier 2
            // give 10 × 1.21 × 2 = 24.2.
            MaxHealth = HealthType == MonsterHealthType.HitsBased ? multiplier : Curve(campaign.MonsterHealth, campaign.MonsterHealthGrowth, level) * multiplier;
            Boss = SafeRead.Bool(data, "boss");
            HealthBarRangeY = (float)SafeRead.Double(data, "health_bar_range_y");
            UndeadRespawnTime = CrusadersGameDataSet.ReadNullable(data, "undead_respawn_time");
            Speed = SafeRead.Double(data, "speed");
            // Defaults to true when the key is missing; a present key is read as a bool.
            Passable = !data.ContainsKey("passable") || SafeRead.Bool(data, "passable");
            var attack = SafeRead.DictStrObj(data, "attack");
            Attack = attack == null ? null : new AttackDef(attack);
            IsRanged = SafeRead.Bool(data, "is_ranged");
            AttackOffset = ReadVector(data, "attack_offset");
            ShootOffset = ReadVector(data, "shoot_offset");
            ShootFrame = SafeRead.Int(data, "shoot_frame");
            AttackFrame = (int?)CrusadersGameDataSet.ReadNullable(data, "attack_frame");
            // Same curve as health, with the campaign's DPS values: DPS 4, growth 1.5 and level 2
            // give 6, times attack_multiplier (1 when missing).
            AttackDPS = Curve(campaign.MonsterDPS, campaign.MonsterDPSGrowth, level) * (CrusadersGameDataSet.ReadNullable(data, "attack_multiplier") ?? 1);
            // Gold follows the campaign's gold curve times gold_multiplier, which is 1 when
            // missing.
            Gold = Curve(campaign.MonsterGold, campaign.MonsterGoldGrowth, level) * (CrusadersGameDataSet.ReadNullable(data, "gold_multiplier") ?? 1);
            PowerBoosts = SafeRead.Bool(data, "power_boosts");
            HitStuns = SafeRead.Bool(data, "hit_stuns");
            AllowStun = SafeRead.Bool(data, "allow_stun");
            EffectsOnHit = ReadEffects(data, "effects_on_hit");
            EffectsWhenHit = ReadEffects(data, "effects_when_hit");
            // Each entry becomes an EffectDef wrapped in AdditionalMonsterEffects; the list is
            // empty when the key is missing.
            otherMonsterEffects = CrusadersGameDataSet.ReadObjects(data, "effects_on_other_monsters").Select(effect => new AdditionalMonsterEffects(new EffectDef(effect))).ToList();
            AdditionalLayers = CrusadersGameDataSet.ReadObjects(data, "additional_layers").Select(layer => new AdditionalLayer { GraphicID = SafeRead.Int(layer, "graphic_id"), ZOffset = (float)SafeRead.Double(layer, "z_offset") }).ToList();
            DefaultOverlays = CrusadersGameDataSet.ReadObjects(data, "default_overlays").Select(overlay => new DefaultOverlay
            {
                Graphic = SafeRead.Int(overlay, "graphic"),
                IsBottom = SafeRead.Bool(overlay, "is_bottom"),
                Scale = (float)(CrusadersGameDataSet.ReadNullable(overlay, "scale") ?? 1),
                XOffset = (float)SafeRead.Double(overlay, "x_offset"),
                YOffset = (float)SafeRead.Double(overlay, "y_offset")
            }).ToList();
            HealthBarBottomOffsetY = CrusadersGameDataSet.ReadNullable(data, "health_bar_bottom_offset_y");
            HealsAllMonstersPercent = CrusadersGameDataSet.ReadNullable(data, "heals_all_monsters_percent");
            StaticMonster = SafeRead.Bool(data, "static_monster");
            // Null when the key is missing, which keeps "no position" apart from a position at (0,
            // 0).
            StaticPosition = data.ContainsKey("static_position") ? ReadVector(data, "static_position") : (Vector2?)null;
            BecomeStaticAt = SafeRead.DictStrObj(data, "become_static_at");
            WaitForMonsterDeath = SafeRead.DictStrObj(data, "wait_for_monster_death");
            OneShotDamage = SafeRead.Bool(data, "one_shot_damage");
            InstaWipe = SafeRead.Bool(data, "insta_wipe");
            InstaKill = SafeRead.GetString(data, "insta_kill");
            DiesAtFormation = SafeRead.Bool(data, "dies_at_formation");
            DieAfterDamageHero = SafeRead.Bool(data, "die_after_damage_hero");
            DieAfterDamageGraphicID = (int?)CrusadersGameDataSet.ReadNullable(data, "die_after_damage_graphic_id");
            ClickDamageOnly = SafeRead.Bool(data, "click_damage_only");
            StartClickDamageOnly = SafeRead.Bool(data, "start_click_damage_only");
            StartInvisible = SafeRead.Bool(data, "start_invisible");
            RemoveInvisibleTimer = CrusadersGameDataSet.ReadNullable(data, "remove_invisible_timer");
            Indestructible = SafeRead.Bool(data, "indestructible");
            StartIndestructible = SafeRead.Bool(data, "start_indestructible");
            RemoveIndestructibleTimer = CrusadersGameDataSet.ReadNullable(data, "remove_indestructible_timer");
            SpecialAbility = SafeRead.DictStrObj(data, "special_ability");
            SpawnsOnDeath = SafeRead.DictStrObj(data, "spawns_on_death");
        }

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
        /// <summary>
        /// Not set by the constructor, so it keeps the default Rect until something assigns it.
        /// </summary>
        public Rect Footprint { get; set; }
        public bool Passable { get; set; }
        public AttackDef Attack { get; private set; }
        public bool IsRanged { get; private set; }
        public Vector2 AttackOffset { get; private set; }
        public Vector2 ShootOffset { get; private set; }
        public int ShootFrame { get; private set; }
        public int? AttackFrame { get; private set; }
        /// <summary>
        /// Settable so its value can change at run time; GetAttackDamage always reads the current
        /// value.
        /// </summary>
        public double AttackDPS { get; set; }

        /// <summary>One blow: the attack's DPS over its cooldown.</summary>
        public double GetAttackDamage(AttackDef attack)
        {
            // With an AttackDPS of 50 and a cooldown of 2 s, one blow deals 100. A cooldown of 0
            // gives 0.
            return AttackDPS * attack.CooldownTime;
        }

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

        private readonly List<AdditionalMonsterEffects> otherMonsterEffects;

        /// <summary>The effects this monster gives the other monsters of its area while it lives.</summary>
        public IEnumerable<AdditionalMonsterEffects> GetOtherMonsterEffects()
        {
            // Returns the stored list itself, which is empty when the data has no such effects.
            return otherMonsterEffects;
        }

        /// <summary>Gold the campaign gets for the kill.</summary>
        internal double Gold { get; private set; }

        /// <summary>The campaign's value at area level 1, grown by its rate for each level above.</summary>
        private static double Curve(double first, double growth, int level)
        {
            // Level 1 gives first; level 3 gives first × growth². Levels below 1 divide by growth
            // instead.
            return first * Math.Pow(growth, level - 1);
        }

        private static Vector2 ReadVector(Dictionary<string, object> data, string key)
        {
            var vector = SafeRead.DictStrObj(data, key);
            // x and y are read as doubles and narrowed to float.
            return new Vector2((float)SafeRead.Double(vector, "x"), (float)SafeRead.Double(vector, "y"));
        }

        private static List<EffectDef> ReadEffects(Dictionary<string, object> data, string key)
        {
            // ContainsKey keeps a missing key (null) apart from a present key with no usable
            // entries (an empty list).
            return data.ContainsKey(key) ? CrusadersGameDataSet.ReadObjects(data, key).Select(effect => new EffectDef(effect)).ToList() : null;
        }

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

        /// <summary>The sequence of the monster's graphic for each animation.</summary>
        public class MonsterAnimationFrames
        {
            public MonsterAnimationFrames(Dictionary<string, object> data)
            {
                Idle = SafeRead.Int(data, "idle");
                Walk = SafeRead.Int(data, "walk");
                Attack = SafeRead.Int(data, "attack");
                GetHit = SafeRead.Int(data, "get_hit");
                KOed = SafeRead.Int(data, "ko");
            }

            /// <summary>
            /// One graphic sequence number per animation state, each read from the key of the same
            /// name.
            /// </summary>
            public int Idle, Walk, Attack, GetHit, KOed;
        }
    }
}
