/*
 * Turns the game's JSON into typed definitions. Load parses the text, and ToObject converts it
 * into nested dictionaries, lists and primitives. The constructor then walks each top-level list
 * to build the defs, storing the ones looked up by ID in dictionaries. Load also stores the result
 * in the static Instance that the rest of the game reads. The static helpers ReadObjects,
 * ReadNullable and ReadEnum are shared by the def classes, so they read optional lists, numbers
 * and enum names without throwing when a key is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>All the game's definitions, read from the game data (JSON).</summary>
    public class CrusadersGameDataSet
    {
        private readonly Dictionary<int, HeroDef> heroDefines = new Dictionary<int, HeroDef>();
        private readonly Dictionary<int, EffectDef> effectDefines = new Dictionary<int, EffectDef>();
        private readonly Dictionary<int, Dictionary<string, object>> monsterDefines = new Dictionary<int, Dictionary<string, object>>();
        private readonly Dictionary<int, ChestTypeDef> chestTypeDefines = new Dictionary<int, ChestTypeDef>();
        private readonly Dictionary<string, object> textDefines;

        public CrusadersGameDataSet(Dictionary<string, object> data)
        {
            foreach (var key in ReadObjects(data, "effect_key_defines"))
            {
                // Effect key definitions are handed to EffectKeyDef.Define as they are read, not
                // kept in this data set; this runs before any effect, hero or monster is read.
                EffectKeyDef.Define(new EffectKeyDef(key));
            }
            foreach (var effect in ReadObjects(data, "effect_defines"))
            {
                var def = new EffectDef(effect);
                // Stored through the indexer, so when two effects share an ID the later one
                // replaces the earlier one instead of throwing; heroes and chest types work the
                // same way.
                effectDefines[def.ID] = def;
            }
            foreach (var hero in ReadObjects(data, "hero_defines"))
            {
                var def = new HeroDef(hero);
                heroDefines[def.ID] = def;
            }
            foreach (var monster in ReadObjects(data, "monster_defines"))
            {
                // Monsters stay raw data because a MonsterDef needs an area level and a campaign,
                // which only exist when a monster spawns.
                monsterDefines[SafeRead.Int(monster, "id")] = monster;
            }
            CampaignDefines = ReadObjects(data, "campaign_defines").Select(campaign => new CampaignDef(campaign)).ToList();
            ResetCurrencyDefines = ReadObjects(data, "reset_currency_defines").Select(currency => new ResetCurrencyDef(currency)).ToList();
            ResetTierDefines = ReadObjects(data, "reset_tier_defines").Select(tier => new ResetTierDef(tier)).ToList();
            FormationLayouts = ReadObjects(data, "formation_layouts").Select(layout => new FormationLayoutDef(layout)).ToList();
            foreach (var chest in ReadObjects(data, "chest_type_defines"))
            {
                var def = new ChestTypeDef(chest);
                chestTypeDefines[def.ID] = def;
            }
            BuffDefines = ReadObjects(data, "buff_defines").Select(buff => new BuffDef(buff)).ToList();
            FamiliarDefines = ReadObjects(data, "familiar_defines").Select(familiar => new FamiliarDef(familiar)).ToList();
            textDefines = SafeRead.DictStrObj(data, "text_defines");
            NewsDefines = ReadObjects(data, "news_defines").Select(news => new NewsDef(news)).ToList();
        }

        public static CrusadersGameDataSet Instance { get; internal set; }
        /// <summary>A text of the data's "text_defines" by its key; null when there is none.</summary>
        public string GetTextDefineByKey(string key)
        {
            object text;
            // A value that is not a string also gives null, through the "as" cast.
            return textDefines.TryGetValue(key, out text) ? text as string : null;
        }

        public EffectDef GetEffectDefByID(int id)
        {
            EffectDef def;
            return effectDefines.TryGetValue(id, out def) ? def : null;
        }

        public HeroDef GetHeroDefByID(int id)
        {
            HeroDef def;
            return heroDefines.TryGetValue(id, out def) ? def : null;
        }

        public ChestTypeDef GetChestTypeDefByID(int id)
        {
            ChestTypeDef def;
            return chestTypeDefines.TryGetValue(id, out def) ? def : null;
        }

        public ResetCurrencyDef GetResetCurrencyDefByID(int id)
        {
            // A linear search that returns the first match, or null when no currency has the ID.
            return ResetCurrencyDefines.FirstOrDefault(def => def.ID == id);
        }

        public IEnumerable<ResetCurrencyDef> ResetCurrencyDefines { get; private set; }
        /// <summary>The tiers of blessings of every favor, in the data's order.</summary>
        internal List<ResetTierDef> ResetTierDefines { get; private set; }
        public List<NewsDef> NewsDefines { get; private set; }

        /// <summary>A monster's data; each spawn builds its own MonsterDef from it (AreaDef.CreateMonsterDef).</summary>
        internal Dictionary<string, object> GetMonsterData(int id)
        {
            // Unlike the other lookups, an unknown ID throws KeyNotFoundException instead of
            // giving null.
            return monsterDefines[id];
        }

        internal IEnumerable<HeroDef> HeroDefines { get { return heroDefines.Values; } }
        internal List<CampaignDef> CampaignDefines { get; private set; }
        /// <summary>The layouts the formation wheel offers.</summary>
        internal List<FormationLayoutDef> FormationLayouts { get; private set; }
        internal List<BuffDef> BuffDefines { get; private set; }
        internal List<FamiliarDef> FamiliarDefines { get; private set; }

        /// <summary>Reads the game data (JSON) into the data set that Instance serves.</summary>
        internal static CrusadersGameDataSet Load(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                // The root must be a JSON object, or the cast throws InvalidCastException. The
                // converted tree holds no JsonElement, so it stays usable after the document is
                // disposed.
                Instance = new CrusadersGameDataSet((Dictionary<string, object>)ToObject(document.RootElement));
            }
            return Instance;
        }

        /// <summary>The objects of a list in the data; none when the key is missing.</summary>
        internal static IEnumerable<Dictionary<string, object>> ReadObjects(Dictionary<string, object> data, string key)
        {
            object list;
            // Null data, a missing key and a value that is not a list all give an empty sequence.
            if (data == null || !data.TryGetValue(key, out list) || !(list is List<object>))
            {
                return Enumerable.Empty<Dictionary<string, object>>();
            }
            // OfType drops entries that are not objects, such as numbers or nulls inside the list.
            return ((List<object>)list).OfType<Dictionary<string, object>>();
        }

        /// <summary>A number of the data, or null when the key is missing.</summary>
        internal static double? ReadNullable(Dictionary<string, object> data, string key)
        {
            // A key whose value is JSON null counts as missing, so the result is null.
            return data != null && data.ContainsKey(key) && data[key] != null ? (double?)SafeRead.Double(data, key) : null;
        }

        /// <summary>An enum value named in the data (any case), or the fallback.</summary>
        internal static T ReadEnum<T>(Dictionary<string, object> data, string key, T fallback) where T : struct
        {
            T value;
            // Case is ignored, so "front" and "FRONT" both parse. A missing key or an unknown name
            // gives the fallback. Enum.TryParse also accepts numeric strings.
            return Enum.TryParse(SafeRead.GetString(data, key), true, out value) ? value : fallback;
        }

        /// <summary>A JSON value as the engine's readers take it: dictionaries, lists, long, double, string, bool or null.</summary>
        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(property => property.Name, property => ToObject(property.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    // Whole numbers that fit a long become long (5 becomes 5L); others, such as
                    // 2.5, become double.
                    return element.TryGetInt64(out whole) ? (object)whole : element.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return element.GetBoolean();
                default:
                    // JSON null (and any other kind) becomes null.
                    return null;
            }
        }
    }
}
