using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>A hero of the campaign: its level, its upgrades and the formation slot it stands in.</summary>
    public class Hero : IEffectSource, IEffectOwner
    {
        private readonly ActiveCampaignData campaign;
        private readonly List<UpgradeDef> upgradesBought = new List<UpgradeDef>();

        public Hero(HeroDef def, ActiveCampaignData campaign)
        {
            this.campaign = campaign;
            Def = def;
            Type = HeroType.None;
            EffectKeys = new EffectKeyCollection(campaign, this) { Parent = campaign.EffectKeys };
            Alive = true;
            Health = def.Health;
            Attack = def.AttackData == null ? null : new AttackDef(def.AttackData);
            Ultimate = def.UltimateData == null ? null : new AttackDef(def.UltimateData);
        }

        /// <summary>The hero's own attack and ultimate attack, with their cooldowns.</summary>
        internal AttackDef Attack { get; private set; }
        internal AttackDef Ultimate { get; private set; }

        /// <summary>
        /// Damage a second while seated and standing: the base DPS times the level, doubled by each
        /// upgrade bought, through the hero's hero_dps_mod chain (the campaign's keys included).
        /// </summary>
        internal double DPS
        {
            get
            {
                if (Benched || !Alive || Level == 0)
                {
                    return 0;
                }
                double dps = Def.BaseDPS * Level * Math.Pow(2, upgradesBought.Count);
                return EffectKeys.GetEffectChainValue("hero_dps_mod", dps, null);
            }
        }

        public HeroDef Def { get; private set; }
        public HeroType Type { get; private set; }
        public EffectKeyCollection EffectKeys { get; private set; }
        public int Level { get; internal set; }
        /// <summary>Not standing in a formation slot.</summary>
        public bool Benched { get { return Slot == null; } }
        /// <summary>The hero fielded for its seat (one a seat).</summary>
        public bool InSeat { get; internal set; }
        public bool Alive { get; private set; }
        public bool IsEscort { get; private set; }
        public FormationSlot Slot { get; internal set; }
        /// <summary>Health left; at 0 the hero is down until the party is revived.</summary>
        internal double Health { get; private set; }
        public int HeroPortraitGraphic { get { return Def.PortraitGraphic; } }
        public int HeroGraphic { get { return Def.Graphic; } }
        /// <summary>Gold for the next level (recruiting, at level 0).</summary>
        public double LevelCost { get { return FutureLevelCost(1); } }

        /// <summary>Gold for the next `levels` levels: level n to n+1 costs the base cost x growth^n.</summary>
        public double FutureLevelCost(int levels)
        {
            return ActiveCampaignData.StepsCost(Def.BaseCost, Def.CostGrowth, Level, levels);
        }

        /// <summary>Upgrades not bought yet, ascending by required level.</summary>
        public List<UpgradeDef> GetNextUpgrades()
        {
            return Def.Upgrades.Where(upgrade => !upgradesBought.Contains(upgrade)).ToList();
        }

        /// <summary>Levels done since the last upgrade bought, and levels between it and the next one.</summary>
        public Pair<int, int> GetProgressToNextUpgrade()
        {
            int previous = upgradesBought.Count == 0 ? 0 : upgradesBought.Max(upgrade => upgrade.RequiredLevel);
            List<UpgradeDef> next = GetNextUpgrades();
            int target = next.Count == 0 ? previous : next[0].RequiredLevel;
            return new Pair<int, int>(Level - previous, target - previous);
        }

        /// <summary>Takes damage; true when it brings the hero down.</summary>
        internal bool TakeDamage(double amount)
        {
            if (!Alive)
            {
                return false;
            }
            Health = Math.Max(0, Health - amount);
            if (Health == 0)
            {
                Alive = false;
            }
            return !Alive;
        }

        internal void Kill()
        {
            TakeDamage(Health);
        }

        /// <summary>Back on its feet with full health.</summary>
        internal void Revive()
        {
            Alive = true;
            Health = Def.Health;
        }

        /// <summary>Buys `levels` levels with the campaign's gold (recruits at level 0); refused when the gold falls short.</summary>
        public void BulkLevelUp(int levels, bool flagA, bool flagB)
        {
            if (levels <= 0 || !campaign.SpendGold(FutureLevelCost(levels)))
            {
                return;
            }
            Level += levels;
            campaign.EventDispatcher.FireGoldChanged(campaign, campaign.Gold);
            campaign.EventDispatcher.FireHeroLeveled(campaign, this);
        }

        /// <summary>Takes the upgrades not bought yet whose required level lies in [fromLevel, fromLevel + count).</summary>
        public void AddUpgradesInLevelRange(int fromLevel, int count)
        {
            foreach (UpgradeDef upgrade in GetNextUpgrades())
            {
                if (upgrade.RequiredLevel >= fromLevel && upgrade.RequiredLevel < fromLevel + count)
                {
                    upgradesBought.Add(upgrade);
                    campaign.EventDispatcher.FireHeroUpgradeAdded(campaign, this, upgrade);
                }
            }
        }
        public bool CheckHasEffect(string effectKey)
        {
            return EffectKeys.GetEffectsByKey(effectKey).Any();
        }
        /// <summary>One hit of an attack: the DPS over the attack's cooldown.</summary>
        public double AttackDamage(AttackDef attackDef, FieldedMode fielded, TargetsMode targets, ChainedAttacksMode chained)
        {
            return DPS * attackDef.CooldownTime;
        }

        /// <summary>Nothing in this slice counts a hero's attacks.</summary>
        public void AttackStarted(HeroAttackInstance attack)
        {
        }

        public void AttackLanded(HeroAttackInstance attack, MonsterTarget target, Target.DamageResult result, double amount)
        {
        }

        public void AttackDone(HeroAttackInstance attack)
        {
        }

        public enum HeroDamageType
        {
            Melee,
            Ranged
        }

        public enum FieldedMode
        {
            UseFieldedStatus
        }

        public enum TargetsMode
        {
            ForSingleTarget
        }

        public enum ChainedAttacksMode
        {
            ThisAttackOnly
        }
    }
}
