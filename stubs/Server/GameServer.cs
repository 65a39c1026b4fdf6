// Stand-in of the game's server: not the real server. It keeps one player's state in memory and
// answers each call from the request and that state; an unknown call answers failure.
using System;
using System.Collections.Generic;

namespace Server
{
    public class GameServer
    {
        public static GameServer Instance { get; } = new GameServer();

        private int redRubies;
        private string newsletterEmail;
        private readonly Dictionary<int, double> currencyAmounts = new Dictionary<int, double>();
        private readonly Dictionary<int, double> currencySpent = new Dictionary<int, double>();
        private readonly Dictionary<int, long> lastConvertTimes = new Dictionary<int, long>();
        private readonly Dictionary<int, int> upgradeLevels = new Dictionary<int, int>();
        private readonly Dictionary<int, int> upgradeCurrencies = new Dictionary<int, int>();
        private readonly Dictionary<int, int> chests = new Dictionary<int, int>();
        private readonly Dictionary<int, int> buffs = new Dictionary<int, int>();
        private readonly Dictionary<int, int> heroCards = new Dictionary<int, int>();
        private readonly Random random = new Random();

        /// <summary>Premium gems start at 0; only a test's own call sets them.</summary>
        public void SetRedRubies(int amount)
        {
            redRubies = amount;
        }

        public Dictionary<string, object> Call(string call, Dictionary<string, object> request)
        {
            switch (call)
            {
                case "get_user_details": return Success("details", Details());
                case "purchase_reset_upgrade": return PurchaseResetUpgrade(request);
                case "reset_reset_upgrades": return ResetResetUpgrades(request);
                case "convert_reset_currency": return ConvertResetCurrency(request);
                case "use_buff": return UseBuff(request);
                case "open_chest": return OpenChest(request);
                case "submit_newsletter_email": return SubmitNewsletterEmail(request);
                case "unsubscribe_newsletter": return UnsubscribeNewsletter();
                case "store_purchase": return Failure("unpaid");
                default: return Failure("unknown call " + call);
            }
        }

        /// <summary>The player's state as the game loads it.</summary>
        private Dictionary<string, object> Details()
        {
            return new Dictionary<string, object>
            {
                { "red_rubies", redRubies },
                { "newsletter_email", newsletterEmail },
            };
        }

        /// <summary>Takes the price from the favor's balance and raises the blessing one level.</summary>
        private Dictionary<string, object> PurchaseResetUpgrade(Dictionary<string, object> request)
        {
            int upgradeID = ReadInt(request, "reset_upgrade_id");
            int currencyID = ReadInt(request, "reset_currency_id");
            double cost = ReadDouble(request, "cost");
            double amount = Get(currencyAmounts, currencyID);
            if (cost < 0 || amount < cost)
            {
                return Failure("not enough favor");
            }
            currencyAmounts[currencyID] = amount - cost;
            currencySpent[currencyID] = Get(currencySpent, currencyID) + cost;
            upgradeCurrencies[upgradeID] = currencyID;
            upgradeLevels[upgradeID] = Get(upgradeLevels, upgradeID) + 1;
            return Success("level", upgradeLevels[upgradeID], "amount", currencyAmounts[currencyID]);
        }

        /// <summary>Sets every blessing of a favor back to level 0 and refunds what they cost.</summary>
        private Dictionary<string, object> ResetResetUpgrades(Dictionary<string, object> request)
        {
            int currencyID = ReadInt(request, "reset_currency_id");
            int reset = 0;
            foreach (var pair in upgradeCurrencies)
            {
                if (pair.Value == currencyID && Get(upgradeLevels, pair.Key) > 0)
                {
                    upgradeLevels[pair.Key] = 0;
                    reset++;
                }
            }
            double refund = Get(currencySpent, currencyID);
            currencySpent[currencyID] = 0;
            currencyAmounts[currencyID] = Get(currencyAmounts, currencyID) + refund;
            return Success("reset", reset, "refund", refund, "amount", currencyAmounts[currencyID]);
        }

        /// <summary>Moves a favor's whole balance into another at the given rate, once per cooldown.</summary>
        private Dictionary<string, object> ConvertResetCurrency(Dictionary<string, object> request)
        {
            int fromID = ReadInt(request, "from_currency_id");
            int toID = ReadInt(request, "to_currency_id");
            double multiplier = ReadDouble(request, "multiplier");
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            long last;
            if (lastConvertTimes.TryGetValue(fromID, out last) && now - last < ReadDouble(request, "cooldown_seconds"))
            {
                return Failure("cooldown");
            }
            double converted = Get(currencyAmounts, fromID);
            if (converted <= 0)
            {
                return Failure("nothing to convert");
            }
            double earned = converted * multiplier;
            currencyAmounts[fromID] = 0;
            currencyAmounts[toID] = Get(currencyAmounts, toID) + earned;
            lastConvertTimes[fromID] = now;
            return Success("time", now, "converted", converted, "earned", earned, "reset_currency_id", toID);
        }

        private Dictionary<string, object> UseBuff(Dictionary<string, object> request)
        {
            int buffID = ReadInt(request, "buff_id");
            if (Get(buffs, buffID) <= 0)
            {
                return Failure("no buff left");
            }
            buffs[buffID]--;
            return Success("buff_id", buffID, "count", buffs[buffID]);
        }

        /// <summary>Opens one owned chest: draws one entry of the chest's loot table and gives it to the player.</summary>
        private Dictionary<string, object> OpenChest(Dictionary<string, object> request)
        {
            int chestID = ReadInt(request, "chest_type_id");
            var table = request != null && request.ContainsKey("loot_table") ? request["loot_table"] as List<object> : null;
            if (Get(chests, chestID) <= 0)
            {
                return Failure("no chest left");
            }
            if (table == null || table.Count == 0)
            {
                return Failure("empty loot table");
            }
            chests[chestID]--;
            var loot = table[random.Next(table.Count)] as Dictionary<string, object>;
            int id = ReadInt(loot, "id");
            int count = Math.Max(1, ReadInt(loot, "count"));
            switch (loot != null && loot.ContainsKey("type") ? loot["type"] as string : null)
            {
                case "hero": heroCards[id] = Get(heroCards, id) + count; break;
                case "buff": buffs[id] = Get(buffs, id) + count; break;
                case "chest": chests[id] = Get(chests, id) + count; break;
                case "red_rubies": redRubies += count; break;
                default: return Failure("unknown loot");
            }
            return Success("loot", new List<object> { loot }, "chests_left", chests[chestID]);
        }

        private Dictionary<string, object> SubmitNewsletterEmail(Dictionary<string, object> request)
        {
            string email = request != null && request.ContainsKey("email") ? request["email"] as string : null;
            if (string.IsNullOrEmpty(email) || !email.Contains("@"))
            {
                return Failure("invalid email");
            }
            newsletterEmail = email;
            return Success("email", email);
        }

        private Dictionary<string, object> UnsubscribeNewsletter()
        {
            if (newsletterEmail == null)
            {
                return Failure("not signed up");
            }
            newsletterEmail = null;
            return Success();
        }

        private static Dictionary<string, object> Success(params object[] keysAndValues)
        {
            var response = new Dictionary<string, object> { { "success", true } };
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
            {
                response[(string)keysAndValues[i]] = keysAndValues[i + 1];
            }
            return response;
        }

        private static Dictionary<string, object> Failure(string reason)
        {
            return new Dictionary<string, object> { { "success", false }, { "failure_reason", reason } };
        }

        private static T Get<T>(Dictionary<int, T> values, int key)
        {
            T value;
            return values.TryGetValue(key, out value) ? value : default(T);
        }

        private static double ReadDouble(Dictionary<string, object> request, string key)
        {
            return request != null && request.ContainsKey(key) && request[key] != null ? Convert.ToDouble(request[key]) : 0;
        }

        private static int ReadInt(Dictionary<string, object> request, string key)
        {
            return (int)ReadDouble(request, key);
        }
    }
}
