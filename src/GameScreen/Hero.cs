using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    public class Hero : IEffectSource, IEffectOwner
    {
        public HeroDef Def { get; private set; }
        public HeroType Type { get; private set; }
        public EffectKeyCollection EffectKeys { get; private set; }
        public int Level { get; private set; }
        public bool Benched { get { throw new NotImplementedException(); } }
        public bool InSeat { get { throw new NotImplementedException(); } }
        public bool Alive { get; private set; }
        public bool IsEscort { get; private set; }
        public FormationSlot Slot { get; private set; }
        public int HeroPortraitGraphic { get { throw new NotImplementedException(); } }
        public int HeroGraphic { get { throw new NotImplementedException(); } }
        public double LevelCost { get { throw new NotImplementedException(); } }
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
