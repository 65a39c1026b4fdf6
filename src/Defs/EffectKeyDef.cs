using System.Collections.Generic;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>
    /// What an effect key is: its name, the chains it belongs to and how it changes a chain's value,
    /// and the function that computes its amount. Keys the data does not define are plain: a chain
    /// of their own name, a percent change.
    /// </summary>
    public class EffectKeyDef
    {
        private static readonly Dictionary<string, EffectKeyDef> defines = new Dictionary<string, EffectKeyDef>();

        public EffectKeyDef(Dictionary<string, object> data)
        {
            Key = SafeRead.GetString(data, "key");
            AmountFuncName = SafeRead.GetString(data, "amount_func");
            Chains = SafeRead.ListString(data, "chains", new List<string>(), false);
            AddsToChain = SafeRead.GetString(data, "chain_op") == "add";
        }

        public string Key { get; private set; }
        public string AmountFuncName { get; private set; }

        /// <summary>Chains besides the key's own name that the key belongs to.</summary>
        internal List<string> Chains { get; private set; }
        /// <summary>In a chain the key adds its amount; otherwise it changes the value by its amount in percent.</summary>
        internal bool AddsToChain { get; private set; }

        public static TimeStackType GetTimeStackType(string name)
        {
            switch (name)
            {
                case "refresh": return TimeStackType.Refresh;
                case "add": return TimeStackType.Add;
                default: return TimeStackType.None;
            }
        }

        /// <summary>The key's definition, a plain one for a key the data does not define.</summary>
        internal static EffectKeyDef Get(string key)
        {
            EffectKeyDef def;
            if (!defines.TryGetValue(key, out def))
            {
                def = new EffectKeyDef(new Dictionary<string, object> { { "key", key } });
                defines[key] = def;
            }
            return def;
        }

        internal static void Define(EffectKeyDef def)
        {
            defines[def.Key] = def;
        }

        /// <summary>How an effect applied again while a timed one of the same definition runs on the owner adds up.</summary>
        public enum TimeStackType
        {
            /// <summary>Each applies on its own, with its own time.</summary>
            None,
            /// <summary>The running one starts its time again; the new one is not applied.</summary>
            Refresh,
            /// <summary>The running one gets the new one's time on top; the new one is not applied.</summary>
            Add
        }
    }
}
