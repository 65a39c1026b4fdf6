using System;
using System.Collections.Generic;
using CrusadersGame.User;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>
    /// A favor (reset currency) of the data, permanent or of an event, and the player's balance in it.
    /// An event favor converts into a permanent one at its rate, once per cooldown.
    /// </summary>
    public class ResetCurrencyDef
    {
        public ResetCurrencyDef(Dictionary<string, object> data)
        {
            ID = SafeRead.Int(data, "id");
            Name = SafeRead.GetString(data, "name");
            IsPermanent = SafeRead.Bool(data, "is_permanent");
            BoxGraphicID = SafeRead.Int(data, "box_graphic");
            OutlinedGraphicID = SafeRead.Int(data, "outlined_graphic");
            ConvertTo = SafeRead.ListInt(data, "convert_to", new List<int>());
            ConvertMultiplier = SafeRead.Double(data, "convert_multiplier");
            ConvertCooldown = SafeRead.Double(data, "convert_cooldown");
        }

        public int ID { get; private set; }
        public string Name { get; private set; }
        public bool IsPermanent { get; private set; }
        public int BoxGraphicID { get; private set; }
        public int OutlinedGraphicID { get; private set; }
        public double CurrentAmount { get; set; }
        public double AmountSpent { get; set; }

        /// <summary>The permanent favors an event favor converts into.</summary>
        internal List<int> ConvertTo { get; private set; }
        /// <summary>Favor received for each event favor converted.</summary>
        internal double ConvertMultiplier { get; private set; }
        /// <summary>Seconds after a conversion before the next one.</summary>
        internal double ConvertCooldown { get; private set; }
        /// <summary>The player's last conversion, null for none (from the game server).</summary>
        internal ConvertData MostRecentConvert { get; set; }
        /// <summary>Server time (epoch seconds) at which the event favor must be converted; 0 for none.</summary>
        internal long ForceConvertTime { get; set; }

        public ConvertData GetMostRecentConvertData()
        {
            return MostRecentConvert;
        }

        public double GetTimeUntilCanConvert()
        {
            return MostRecentConvert == null ? 0 : Math.Max(0, MostRecentConvert.Time + ConvertCooldown - UserResetCurrencyHandler.ServerTime);
        }

        public double GetTimeUntilForceConvert()
        {
            return Math.Max(0, ForceConvertTime - UserResetCurrencyHandler.ServerTime);
        }

        public double GetConversionMultiplier()
        {
            return ConvertMultiplier;
        }

        /// <summary>What converting the whole balance gives; the rate is the same for every target.</summary>
        public double GetConversionAmount(int toCurrencyID)
        {
            return CurrentAmount * ConvertMultiplier;
        }

        /// <summary>A reset refunds all the favor spent on blessings.</summary>
        public double GetAmountFromReset()
        {
            return AmountSpent;
        }

        public IEnumerable<int> GetAllConvertToCurrencies()
        {
            return ConvertTo;
        }

        public class ConvertData
        {
            public long Time;
            public double Converted;
            public double Earned;
            public int ResetCurrencyID;
        }
    }
}
