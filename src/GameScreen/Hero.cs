using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    public class Hero : IEffectSource, IEffectOwner
    {
        public HeroDef Def { get; set; }
        public HeroType Type { get; set; }
        public EffectKeyCollection EffectKeys { get; set; }
        public int Level { get; set; }
        public bool Benched { get; set; }
        public bool InSeat { get; set; }
        public bool Alive { get; set; }
        public bool IsEscort { get; set; }
        public FormationSlot Slot { get; set; }
        public int HeroPortraitGraphic { get; set; }
        public int HeroGraphic { get; set; }
        public double LevelCost { get; set; }
        public double FutureLevelCost(int levels) { throw new NotImplementedException(); }
        public List<UpgradeDef> GetNextUpgrades() { throw new NotImplementedException(); }
        public Pair<int, int> GetProgressToNextUpgrade() { throw new NotImplementedException(); }
        public void BulkLevelUp(int levels, bool flagA, bool flagB) { throw new NotImplementedException(); }
        public void AddUpgradesInLevelRange(int fromLevel, int count) { throw new NotImplementedException(); }
        public bool CheckHasEffect(string effectKey) { throw new NotImplementedException(); }
        public double AttackDamage(AttackDef attackDef, FieldedMode fielded, TargetsMode targets, ChainedAttacksMode chained) { throw new NotImplementedException(); }
        public void AttackStarted(HeroAttackInstance attack) { throw new NotImplementedException(); }
        public void AttackLanded(HeroAttackInstance attack, MonsterTarget target, Target.DamageResult result, double amount) { throw new NotImplementedException(); }
        public void AttackDone(HeroAttackInstance attack) { throw new NotImplementedException(); }

        public enum HeroDamageType
        {
            Melee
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
