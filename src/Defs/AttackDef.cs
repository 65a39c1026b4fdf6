/*
 * Reads an attack's definition from a data dictionary into typed properties, with nested readers
 * for its animation, its frame sequences and its damage over time. The raw dictionary is kept, so
 * Copy can rebuild a fresh AttackDef from it; this is how each owner gets its own CooldownTimer
 * and Active flag. Activate sets CooldownTimer to CooldownTime, and Ready turns true again once
 * something counts the timer down to zero or below. Chained attacks are built recursively from the
 * nested "chained_attack" object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Effects;
using CrusadersGame.GameScreen;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>
    /// An attack of a hero or a monster, from the data. It also keeps its run-time state (cooldown,
    /// running): each hero and each spawned monster has its own copy.
    /// </summary>
    public class AttackDef
    {
        /// <summary>
        /// Held only so that Copy can rebuild the attack from the same data.
        /// </summary>
        private readonly Dictionary<string, object> data;

        public AttackDef(Dictionary<string, object> data)
        {
            this.data = data;
            ID = SafeRead.Int(data, "id");
            IsUltimate = SafeRead.Bool(data, "is_ultimate");
            Target = CrusadersGameDataSet.ReadEnum(data, "target", AttackTarget.FRONT);
            // A value of 0 or less becomes 1, so an attack always has at least one target.
            NumTargetsBase = Math.Max(1, SafeRead.Int(data, "num_targets"));
            AnimationInfo = new AttackAnimationInfo(SafeRead.DictStrObj(data, "animation_info"));
            var chained = SafeRead.DictStrObj(data, "chained_attack");
            // Recursive, so a chain of any depth becomes a chain of AttackDefs that ends at the
            // first one with no "chained_attack".
            ChainedAttackDef = chained == null ? null : new AttackDef(chained);
            DamageTypes = SafeRead.ListString(data, "damage_types", new List<string>(), false);
            CooldownTime = (float)SafeRead.Double(data, "cooldown_time");
        }

        public int ID { get; private set; }
        public bool IsUltimate { get; private set; }
        public AttackTarget Target { get; private set; }
        public int NumTargetsBase { get; private set; }
        public AttackAnimationInfo AnimationInfo { get; private set; }
        public AttackDef ChainedAttackDef { get; private set; }
        public List<string> DamageTypes { get; private set; }
        public float CooldownTimer { get; set; }
        public float CooldownTime { get; private set; }
        /// <summary>
        /// A new def starts with a timer of 0 and is ready at once. After Activate with a
        /// CooldownTime of 2, it stays not ready until the timer has been brought down to 0.
        /// </summary>
        public bool Ready { get { return CooldownTimer <= 0; } }
        public bool Active { get; private set; }

        /// <summary>The attack runs; its cooldown starts again.</summary>
        public void Activate()
        {
            Active = true;
            CooldownTimer = CooldownTime;
        }

        public void Deactivate()
        {
            Active = false;
        }

        public double GetBaseCooldownTimeForDamage(ActiveCampaignData campaign)
        {
            return CooldownTime;
        }

        /// <summary>Keeps the keys that name no optional_attack_ids, and those that name this attack.</summary>
        public static Func<EffectKey, bool> GetOptionalAttackIdsFilterFunc(AttackDef attackDef)
        {
            // The lambda captures attackDef and reads its ID on each call. For attack 5, a key
            // with optional_attack_ids [3, 5] passes and one with [3, 4] fails; a key with no such
            // entry always passes.
            return key => !key.Data.ContainsKey("optional_attack_ids") || SafeRead.ListInt(key.Data, "optional_attack_ids").Contains(attackDef.ID);
        }

        /// <summary>A fresh copy with its own run-time state.</summary>
        internal AttackDef Copy()
        {
            // Re-reads the same dictionary, so every nested object (chained attack, animation
            // info, effects) is new. The dictionary itself is shared with the source.
            return new AttackDef(data);
        }

        public enum AttackTarget
        {
            NONE, GROUND, CHAINSOURCE, FRONT, FRONT_2_COL
        }

        public class AttackAnimationInfo
        {
            /// <summary>
            /// Kept at 1 or more by the constructor; GetProjectileCount returns it as is.
            /// </summary>
            private readonly int projectileCount;

            public AttackAnimationInfo(Dictionary<string, object> data)
            {
                Type = CrusadersGameDataSet.ReadEnum(data, "type", AttackType.MELEE);
                Animation = SafeRead.GetString(data, "animation");
                var sequences = SafeRead.DictStrObj(data, "custom_sequences");
                CustomSequences = sequences == null ? null : new AnimationSequencesDef(sequences);
                // Always a list, never null: it is empty when the key is missing, and entries that
                // are not objects are skipped.
                AttackFrameSequences = CrusadersGameDataSet.ReadObjects(data, "attack_frame_sequences").Select(sequence => new AttackFrameSequence(sequence)).ToList();
                ProjectileName = SafeRead.GetString(data, "projectile_name");
                projectileCount = Math.Max(1, SafeRead.Int(data, "projectile_count"));
                StunOnHit = (float)SafeRead.Double(data, "stun_on_hit");
                // Stays null when the key is missing or its value is null, so "no chance given" is
                // kept apart from a chance of 0.
                StunChance = CrusadersGameDataSet.ReadNullable(data, "stun_chance");
                // The double is cast to int?, so a fraction such as 2.7 truncates to 2.
                StunGraphic = (int?)CrusadersGameDataSet.ReadNullable(data, "stun_graphic");
                var dot = SafeRead.DictStrObj(data, "dot");
                DoT = dot == null ? null : new DamageOverTimeData(dot);
            }

            public AttackType Type { get; private set; }
            public string Animation { get; private set; }
            public AnimationSequencesDef CustomSequences { get; private set; }
            public List<AttackFrameSequence> AttackFrameSequences { get; private set; }

            /// <summary>The sequence at the index, null past the list (the flag changes nothing).</summary>
            public AttackFrameSequence GetAttackFrameSequence(int index, bool flag)
            {
                // An index below 0 or past the end gives null instead of throwing.
                return index >= 0 && index < AttackFrameSequences.Count ? AttackFrameSequences[index] : null;
            }

            public string ProjectileName { get; private set; }

            public int GetProjectileCount(AttackDef attack)
            {
                return projectileCount;
            }

            public float StunOnHit { get; private set; }
            public double? StunChance { get; private set; }
            public int? StunGraphic { get; private set; }
            public DamageOverTimeData DoT { get; private set; }

            public enum AttackType
            {
                MELEE, RANGED, STRIX_ULT, NRAKK_ULT
            }
        }

        /// <summary>The hit data of one animation sequence: its raw data and the effects of its frames.</summary>
        public class AttackFrameSequence
        {
            public AttackFrameSequence(Dictionary<string, object> data)
            {
                AllData = data;
                EffectFrames = new Dictionary<string, EffectDef>();
                var frames = SafeRead.DictStrObj(data, "effect_frames");
                if (frames != null)
                {
                    // Keys are the frame names as they appear in the data. Each value is cast to a
                    // dictionary, so a frame entry that is not a JSON object throws
                    // InvalidCastException.
                    foreach (var frame in frames)
                    {
                        EffectFrames.Add(frame.Key, new EffectDef((Dictionary<string, object>)frame.Value));
                    }
                }
                // Both effect lists are empty, not null, when their keys are missing.
                EffectsOnMonstersBeforeDamage = CrusadersGameDataSet.ReadObjects(data, "effects_on_monsters_before_damage").Select(effect => new EffectDef(effect)).ToList();
                EffectsOnMonstersAfterDamage = CrusadersGameDataSet.ReadObjects(data, "effects_on_monsters_after_damage").Select(effect => new EffectDef(effect)).ToList();
            }

            public Dictionary<string, object> AllData { get; private set; }
            public Dictionary<string, EffectDef> EffectFrames { get; private set; }
            public List<EffectDef> EffectsOnMonstersBeforeDamage { get; private set; }
            public List<EffectDef> EffectsOnMonstersAfterDamage { get; private set; }
        }

        /// <summary>Damage over time: a share of the hit dealt in ticks over a time.</summary>
        public class DamageOverTimeData
        {
            public DamageOverTimeData(Dictionary<string, object> data)
            {
                Time = (float)SafeRead.Double(data, "time");
                TickTime = (float)SafeRead.Double(data, "tick_time");
                PercentOfAttackDamage = SafeRead.Double(data, "percent_of_attack_damage");
            }

            /// <summary>
            /// Time and TickTime are public fields, so they can be changed after loading;
            /// PercentOfAttackDamage cannot.
            /// </summary>
            public float Time;
            public float TickTime;
            public double PercentOfAttackDamage { get; private set; }
        }
    }
}
