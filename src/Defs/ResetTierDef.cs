/*
 * Reads one tier of reset upgrades: its currency ID, its name and its upgrade list. Each upgrade
 * is built with the tier's currency ID.
 */
using System.Collections.Generic;
using System.Linq;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>A tier (row) of blessings bought with one favor.</summary>
    public class ResetTierDef
    {
        public ResetTierDef(Dictionary<string, object> data)
        {
            ResetCurrencyId = SafeRead.Int(data, "reset_currency_id");
            Name = SafeRead.GetString(data, "name");
            // Runs after ResetCurrencyId is set, because every ResetUpgradeDef gets that ID as it
            // is built.
            Upgrades = CrusadersGameDataSet.ReadObjects(data, "upgrades").Select(upgrade => new ResetUpgradeDef(upgrade, ResetCurrencyId)).ToList();
        }

        public int ResetCurrencyId { get; private set; }
        internal string Name { get; private set; }
        internal List<ResetUpgradeDef> Upgrades { get; private set; }
    }
}
