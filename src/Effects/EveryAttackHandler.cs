/*
 * Counts attacks for an every_num_attacks effect key and reports true on each num_attacks-th call
 * to ShouldActivate.
 */
using CrusadersGame.Defs;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Effects
{
    /// <summary>Works every_num_attacks keys: counts the attacks and activates on every num_attacks-th.</summary>
    public class EveryAttackHandler : EffectKeyHandler
    {
        private readonly int numAttacks;
        private int attacks;

        public EveryAttackHandler(EffectKeyParams key) : base(key.Def)
        {
            numAttacks = SafeRead.Int(key.Data, "num_attacks");
        }

        public bool ShouldActivate()
        {
            // Every call counts one attack. With numAttacks 3, calls 1 and 2 return false, call 3
            // returns true and resets the count. A numAttacks of 1 or less makes every call return
            // true.
            attacks++;
            if (attacks < numAttacks)
            {
                return false;
            }
            attacks = 0;
            return true;
        }
    }
}
