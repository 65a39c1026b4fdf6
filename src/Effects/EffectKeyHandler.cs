using CrusadersGame.Defs;

namespace CrusadersGame.Effects
{
    /// <summary>What works a key: its definition (keys such as every_num_attacks get their own kind).</summary>
    public class EffectKeyHandler
    {
        public EffectKeyHandler(EffectKeyDef def)
        {
            Def = def;
        }

        public EffectKeyDef Def { get; private set; }

        /// <summary>The handler for a key: an EveryAttackHandler for every_num_attacks.</summary>
        internal static EffectKeyHandler For(EffectKeyParams key)
        {
            return key.Def.Key == "every_num_attacks" ? new EveryAttackHandler(key) : new EffectKeyHandler(key.Def);
        }
    }
}
