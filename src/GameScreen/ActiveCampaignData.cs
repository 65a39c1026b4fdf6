using System;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using CrusadersGame.GameChanges.GameRules;

namespace CrusadersGame.GameScreen
{
    /// <summary>The campaign in progress: its gold, its click damage, its heroes and its events.</summary>
    public class ActiveCampaignData : IEffectOwner
    {
        /// <summary>A new campaign: its starting gold, its starting heroes at level 1, click level 1.</summary>
        public ActiveCampaignData(CampaignDef def, CrusadersGameDataSet data)
        {
            Def = def;
            EffectKeys = new EffectKeyCollection(this, this);
            EventDispatcher = new CampaignEventDispatcher();
            HeroHandler = new HeroHandler(this, data.HeroDefines);
            Gold = def.StartingGold;
            CurrentRules = def.Rules;
            ClickLevel = 1;
            foreach (int heroID in def.StartingHeroes)
            {
                HeroHandler.GetHero(heroID).Level = 1;
            }
        }

        public EffectKeyCollection EffectKeys { get; private set; }
        public CampaignEventDispatcher EventDispatcher { get; private set; }
        public CrusadersGameController GameController { get; internal set; }
        public GameRuleSet CurrentRules { get; private set; }
        public AreaDef CurrentArea { get; internal set; }
        public AdventureDef AdventureDef { get; private set; }
        public HeroHandler HeroHandler { get; private set; }
        public double Gold { get; private set; }
        /// <summary>The party's damage a second: the seated heroes'.</summary>
        public double BaseDPS { get { return HeroHandler.Heroes.Sum(hero => hero.DPS); } }
        public double AttackBasedDPS { get { return BaseDPS; } }
        public double ClickDamage { get { return Def.ClickDamage * ClickLevel; } }
        /// <summary>The area after the highest one whose quest is done.</summary>
        public int HighestAvailableAreaLevel { get { return HighestAreaCompleted + 1; } }

        /// <summary>Buys click levels with gold; refused when the gold falls short.</summary>
        public void BuyClickLevels(int levels)
        {
            if (SpendGold(ClickLevelsCost(levels)))
            {
                ClickLevel += levels;
                EventDispatcher.FireGoldChanged(this, Gold);
                EventDispatcher.FireClickDamageChanged(this);
            }
        }

        /// <summary>Takes an applied key out of the collection it is in.</summary>
        public void RemoveEffectKey(EffectKey key)
        {
            if (key.Collection != null)
            {
                key.Collection.RemoveKey(key);
            }
        }

        internal CampaignDef Def { get; private set; }
        internal int ClickLevel { get; private set; }
        /// <summary>The highest area level whose quest is done (0 for none).</summary>
        internal int HighestAreaCompleted { get; set; }

        /// <summary>Takes the gold when there is enough (the caller tells the change); false when short.</summary>
        internal bool SpendGold(double amount)
        {
            if (amount > Gold)
            {
                return false;
            }
            Gold -= amount;
            return true;
        }

        internal void AddGold(double amount)
        {
            Gold += amount;
            EventDispatcher.FireGoldChanged(this, Gold);
        }

        /// <summary>Gold for the next `levels` click levels: level n to n+1 costs the click cost x growth^(n-1).</summary>
        internal double ClickLevelsCost(int levels)
        {
            return StepsCost(Def.ClickCost, Def.ClickCostGrowth, ClickLevel - 1, levels);
        }

        /// <summary>The cost of `steps` steps from step `from` on, step n costing first x growth^n.</summary>
        internal static double StepsCost(double first, double growth, int from, int steps)
        {
            double cost = 0;
            for (int step = from; step < from + steps; step++)
            {
                cost += first * Math.Pow(growth, step);
            }
            return cost;
        }
    }
}
