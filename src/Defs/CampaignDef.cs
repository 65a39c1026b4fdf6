using System.Collections.Generic;
using System.Linq;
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
            Areas = CrusadersGameDataSet.ReadObjects(data, "areas").Select(area => new AreaDef(area)).ToList();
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
        /// <summary>The areas in order; area level n is the ((n - 1) mod count)th.</summary>
        internal List<AreaDef> Areas { get; private set; }
    }
}
