using System.Collections.Generic;
using System.Globalization;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>
    /// A blessing: its effect for each level ("key,amount" applied as amount x level) and its cost
    /// curve, and the player's level in it.
    /// </summary>
    public class ResetUpgradeDef
    {
        public ResetUpgradeDef(Dictionary<string, object> data, int resetCurrencyID)
        {
            ID = SafeRead.Int(data, "id");
            ResetCurrencyID = resetCurrencyID;
            Name = SafeRead.GetString(data, "name");
            Description = SafeRead.GetString(data, "description");
            EffectString = SafeRead.GetString(data, "effect_string");
            Cost = new ResetUpgradeCost(SafeRead.Double(data, "base_cost"), SafeRead.Double(data, "cost_growth"));
        }

        public ResetUpgradeCost Cost { get; private set; }
        public int Progress { get; set; }

        internal int ID { get; private set; }
        internal int ResetCurrencyID { get; private set; }
        internal string Name { get; private set; }
        /// <summary>The effect of one level, as the player reads it.</summary>
        internal string Description { get; private set; }
        /// <summary>The effect of one level: "key,amount".</summary>
        internal string EffectString { get; private set; }

        /// <summary>The effect at the current level: the amount of one level times the level.</summary>
        internal EffectDef GetEffectDef()
        {
            EffectKeyParams perLevel = EffectDef.GetEffectDefFromString(EffectString, null).BaseEffectKeyParams;
            return EffectDef.GetEffectDefFromString(perLevel.OriginalEffectKey + "," + (perLevel.Amount * Progress).ToString(CultureInfo.InvariantCulture), null);
        }
    }
}
