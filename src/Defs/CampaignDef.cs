using System.Collections.Generic;
using System.Linq;
using CrusadersGame.GameChanges.GameRules;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    public class CampaignDef
    {
        public CampaignDef(Dictionary<string, object> data)
        {
            ID = SafeRead.Int(data, "id");
            Name = SafeRead.GetString(data, "name");
            ResetCurrencyID = SafeRead.Int(data, "reset_currency_id");
            StartingGold = SafeRead.Double(data, "starting_gold");
            StartingHeroes = SafeRead.ListInt(data, "starting_heroes", new List<int>());
            ClickDamage = SafeRead.Double(data, "click_damage");
            ClickCost = SafeRead.Double(data, "click_cost");
            ClickCostGrowth = SafeRead.Double(data, "click_cost_growth");
            Rules = new GameRuleSet(SafeRead.DictStrObj(data, "rules"));
            MonsterHealth = SafeRead.Double(data, "monster_health");
            MonsterHealthGrowth = SafeRead.Double(data, "monster_health_growth");
            MonsterDPS = SafeRead.Double(data, "monster_dps");
            MonsterDPSGrowth = SafeRead.Double(data, "monster_dps_growth");
            MonsterGold = SafeRead.Double(data, "monster_gold");
            MonsterGoldGrowth = SafeRead.Double(data, "monster_gold_growth");
            Areas = CrusadersGameDataSet.ReadObjects(data, "areas").Select(area => new AreaDef(area, this)).ToList();
            FormationSlots = new List<FormationSlotDef>();
            foreach (var slot in CrusadersGameDataSet.ReadObjects(data, "formation"))
            {
                FormationSlots.Add(new FormationSlotDef(slot));
            }
        }

        internal int ID { get; private set; }
        internal string Name { get; private set; }
        public int ResetCurrencyID { get; private set; }
        /// <summary>Gold of a new campaign.</summary>
        internal double StartingGold { get; private set; }
        /// <summary>Heroes that start recruited (level 1) and seated, in the formation's order.</summary>
        internal List<int> StartingHeroes { get; private set; }
        /// <summary>Click damage per click level; the first click level costs ClickCost, each later one ClickCostGrowth times more.</summary>
        internal double ClickDamage { get; private set; }
        internal double ClickCost { get; private set; }
        internal double ClickCostGrowth { get; private set; }
        internal List<FormationSlotDef> FormationSlots { get; private set; }
        internal GameRuleSet Rules { get; private set; }
        /// <summary>A monster's health, attack DPS and gold at area level 1, and their growth for each level above.</summary>
        internal double MonsterHealth { get; private set; }
        internal double MonsterHealthGrowth { get; private set; }
        internal double MonsterDPS { get; private set; }
        internal double MonsterDPSGrowth { get; private set; }
        internal double MonsterGold { get; private set; }
        internal double MonsterGoldGrowth { get; private set; }
        /// <summary>The areas in order; area level n is the ((n - 1) mod count)th.</summary>
        internal List<AreaDef> Areas { get; private set; }
    }
}
