using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>
    /// An effect: a list of keys. Each key comes from an effect string "key,amount" and the JSON
    /// data around it; "time" in the data gives the seconds a timed effect lasts.
    /// </summary>
    public class EffectDef
    {
        /// <summary>From the data: one effect_string, or a list of effect_keys each with its own.</summary>
        public EffectDef(Dictionary<string, object> data)
        {
            ID = SafeRead.Int(data, "id");
            Time = SafeRead.Double(data, "time");
            TimeStack = EffectKeyDef.GetTimeStackType(SafeRead.GetString(data, "time_stack_type"));
            var keys = CrusadersGameDataSet.ReadObjects(data, "effect_keys").ToList();
            if (keys.Count == 0)
            {
                keys.Add(data);
            }
            EffectKeyParams = keys.Select(key => ParseKey(SafeRead.GetString(key, "effect_string"), key)).ToList();
        }

        public int ID { get; private set; }
        public List<EffectKeyParams> EffectKeyParams { get; private set; }
        public EffectKeyParams BaseEffectKeyParams { get { return EffectKeyParams[0]; } }

        /// <summary>Seconds the effect lasts once applied; 0 for no end.</summary>
        internal double Time { get; private set; }
        internal EffectKeyDef.TimeStackType TimeStack { get; private set; }

        /// <summary>An effect from an effect string, or from the data's own effect_string when it is null.</summary>
        public static EffectDef GetEffectDefFromString(string effectString, Dictionary<string, object> data)
        {
            data = data ?? new Dictionary<string, object>();
            if (effectString != null)
            {
                data = new Dictionary<string, object>(data);
                data["effect_string"] = effectString;
            }
            return new EffectDef(data);
        }

        private static EffectKeyParams ParseKey(string effectString, Dictionary<string, object> data)
        {
            string[] parts = (effectString ?? string.Empty).Split(',');
            double amount = 0;
            if (parts.Length > 1)
            {
                double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out amount);
            }
            return new EffectKeyParams(parts[0].Trim(), amount, data);
        }
    }
}
