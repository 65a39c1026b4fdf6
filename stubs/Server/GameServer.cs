// Stand-in of the game's server: not the real server. It keeps one player's state in memory and
// answers each call from the request and that state; an unknown call answers failure.
using System;
using System.Collections.Generic;

namespace Server
{
    public class GameServer
    {
        public static GameServer Instance { get; private set; } = new GameServer();

        /// <summary>Forgets the player: the next start loads a new player's state (host and tests only).</summary>
        public static void NewPlayer()
        {
            Instance = new GameServer();
        }

        private int redRubies;
        private string newsletterEmail;
        private int lastNewsSeen;
        /// <summary>A new player's favor: 1000 of the permanent favor (id 1) and 200 of the event favor (id 2).</summary>
        private readonly Dictionary<int, double> currencyAmounts = new Dictionary<int, double> { { 1, 1000 }, { 2, 200 } };
        private readonly Dictionary<int, double> currencySpent = new Dictionary<int, double>();
        private readonly Dictionary<int, Dictionary<string, object>> lastConverts = new Dictionary<int, Dictionary<string, object>>();
        /// <summary>The event favor must be converted a week after the server started.</summary>
        private readonly Dictionary<int, long> forceConvertTimes = new Dictionary<int, long> { { 2, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 7 * 86400 } };
        private readonly Dictionary<int, int> upgradeLevels = new Dictionary<int, int>();
        private readonly Dictionary<int, int> upgradeCurrencies = new Dictionary<int, int>();
        /// <summary>A new player's chests and buffs (by chest type and buff id): a few of the data's.</summary>
        private readonly Dictionary<int, int> chests = new Dictionary<int, int> { { 1, 3 } };
        private readonly Dictionary<int, int> buffs = new Dictionary<int, int> { { 1, 5 }, { 2, 3 } };
        private readonly Dictionary<int, int> heroCards = new Dictionary<int, int>();
        private readonly Dictionary<int, int> familiars = new Dictionary<int, int>();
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
                case "purchase_familiar": return PurchaseFamiliar(request);
                case "submit_newsletter_email": return SubmitNewsletterEmail(request);
                case "unsubscribe_newsletter": return UnsubscribeNewsletter();
                case "set_last_news_seen": lastNewsSeen = ReadInt(request, "news_id"); return Success("last_news_seen", lastNewsSeen);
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
                { "chests", IdCounts(chests) },
                { "buffs", IdCounts(buffs) },
                { "hero_cards", IdCounts(heroCards) },
                { "familiars", IdCounts(familiars) },
                { "last_news_seen", lastNewsSeen },
                { "time", DateTimeOffset.UtcNow.ToUnixTimeSeconds() },
                { "reset_currencies", ResetCurrencies() },
                { "reset_upgrades", ResetUpgrades() },
            };
        }

        /// <summary>Each favor's balance, spend, forced-conversion time and last conversion.</summary>
        private List<object> ResetCurrencies()
        {
            var currencies = new List<object>();
            foreach (var pair in currencyAmounts)
            {
                currencies.Add(new Dictionary<string, object>
                {
                    { "id", pair.Key },
                    { "amount", pair.Value },
                    { "spent", Get(currencySpent, pair.Key) },
                    { "force_convert_time", Get(forceConvertTimes, pair.Key) },
                    { "last_convert", Get(lastConverts, pair.Key) },
                });
            }
            return currencies;
        }

        /// <summary>Each blessing's level.</summary>
        private List<object> ResetUpgrades()
        {
            var upgrades = new List<object>();
            foreach (var pair in upgradeLevels)
            {
                upgrades.Add(new Dictionary<string, object> { { "id", pair.Key }, { "level", pair.Value } });
            }
            return upgrades;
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
            Dictionary<string, object> last;
            if (lastConverts.TryGetValue(fromID, out last) && now - (long)last["time"] < ReadDouble(request, "cooldown_seconds"))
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
            lastConverts[fromID] = new Dictionary<string, object> { { "time", now }, { "converted", converted }, { "earned", earned }, { "reset_currency_id", toID } };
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
                default: return Failure("unknown loot");
            }
            return Success("loot", new List<object> { loot }, "chests_left", chests[chestID]);
        }

        /// <summary>Takes the familiar's price from the red rubies and gives it to the player.</summary>
        private Dictionary<string, object> PurchaseFamiliar(Dictionary<string, object> request)
        {
            int familiarID = ReadInt(request, "familiar_id");
            int cost = ReadInt(request, "gem_cost");
            if (cost < 0 || redRubies < cost)
            {
                return Failure("not enough red rubies");
            }
            redRubies -= cost;
            familiars[familiarID] = Get(familiars, familiarID) + 1;
            return Success("familiar_id", familiarID, "red_rubies", redRubies);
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

        /// <summary>Counts by id as a JSON object: the ids as keys.</summary>
        private static Dictionary<string, object> IdCounts(Dictionary<int, int> counts)
        {
            var result = new Dictionary<string, object>();
            foreach (var pair in counts)
            {
                result[pair.Key.ToString()] = pair.Value;
            }
            return result;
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
