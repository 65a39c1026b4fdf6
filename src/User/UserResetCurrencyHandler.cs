using System.Collections.Generic;
using CrusadersGame.Defs;
using Server;
using UnityEngine;
using UnityGameEngine.Utilities;

namespace CrusadersGame.User
{
    /// <summary>The player's favor balances (kept on the data's favors) and the conversion of event favor, through the game server.</summary>
    public class UserResetCurrencyHandler
    {
        /// <summary>Server time less engine time, in seconds, at the load.</summary>
        private static double serverTimeOffset;

        private readonly CrusadersGameDataSet data;

        /// <summary>Reads the balances, spends, last conversions and forced-conversion times of the server's details.</summary>
        internal UserResetCurrencyHandler(Dictionary<string, object> details, CrusadersGameDataSet data)
        {
            this.data = data;
            serverTimeOffset = SafeRead.Double(details, "time") - Utils.GetTimer() / 1000.0;
            foreach (var currency in CrusadersGameDataSet.ReadObjects(details, "reset_currencies"))
            {
                ResetCurrencyDef def = data.GetResetCurrencyDefByID(SafeRead.Int(currency, "id"));
                def.CurrentAmount = SafeRead.Double(currency, "amount");
                def.AmountSpent = SafeRead.Double(currency, "spent");
                def.ForceConvertTime = (long)SafeRead.Double(currency, "force_convert_time");
                Dictionary<string, object> last = SafeRead.DictStrObj(currency, "last_convert");
                def.MostRecentConvert = last == null ? null : ReadConvertData(last);
            }
        }

        /// <summary>The server's time (epoch seconds): its time at the load plus the game's time since.</summary>
        internal static long ServerTime
        {
            get { return (long)(serverTimeOffset + Utils.GetTimer() / 1000.0); }
        }

        public ResetCurrencyDef GetResetCurrencyByID(int id)
        {
            return data.GetResetCurrencyDefByID(id);
        }

        /// <summary>Converts the whole balance of an event favor; on the server's answer the balances move and the conversion is recorded.</summary>
        public void ConvertResetCurrency(int fromCurrencyID, int toCurrencyID)
        {
            ResetCurrencyDef from = GetResetCurrencyByID(fromCurrencyID);
            ResetCurrencyDef to = GetResetCurrencyByID(toCurrencyID);
            Dictionary<string, object> response = GameServer.Instance.Call("convert_reset_currency", new Dictionary<string, object>
            {
                { "from_currency_id", fromCurrencyID },
                { "to_currency_id", toCurrencyID },
                { "multiplier", from.GetConversionMultiplier() },
                { "cooldown_seconds", from.ConvertCooldown },
            });
            if (!SafeRead.Bool(response, "success"))
            {
                Debug.LogWarning("Could not convert " + from.Name + ": " + SafeRead.GetString(response, "failure_reason"));
                return;
            }
            from.MostRecentConvert = ReadConvertData(response);
            from.CurrentAmount -= from.MostRecentConvert.Converted;
            to.CurrentAmount += from.MostRecentConvert.Earned;
        }

        private static ResetCurrencyDef.ConvertData ReadConvertData(Dictionary<string, object> data)
        {
            return new ResetCurrencyDef.ConvertData
            {
                Time = (long)SafeRead.Double(data, "time"),
                Converted = SafeRead.Double(data, "converted"),
                Earned = SafeRead.Double(data, "earned"),
                ResetCurrencyID = SafeRead.Int(data, "reset_currency_id"),
            };
        }
    }
}
