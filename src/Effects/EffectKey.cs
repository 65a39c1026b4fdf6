using System.Collections.Generic;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Effects
{
    /// <summary>One key of a live effect: its data, its amount, where it came from and what works it.</summary>
    public class EffectKey
    {
        private double amount;

        internal EffectKey(EffectKeyParams keyParams, IEffectSource source, Effect parentEffect)
        {
            Data = keyParams.Data;
            Source = source;
            ParentEffect = parentEffect;
            ParentEffectKeyHandler = EffectKeyHandler.For(keyParams);
            amount = keyParams.Amount;
            BonusMult = 1;
        }

        public Dictionary<string, object> Data { get; private set; }
        public IEffectSource Source { get; internal set; }
        public Effect ParentEffect { get; private set; }
        public EffectKeyHandler ParentEffectKeyHandler { get; private set; }

        /// <summary>The key's amount; a change is told to the collection the key is applied in.</summary>
        public double Amount
        {
            get { return amount; }
            set
            {
                amount = value;
                if (Collection != null)
                {
                    Collection.TellAmountChanged(this);
                }
            }
        }

        public double BonusMult { get; private set; }

        /// <summary>The collection the key is applied in, null while it is not.</summary>
        internal EffectKeyCollection Collection { get; set; }

        public double GetDefaultComputedAmount()
        {
            return Amount * BonusMult;
        }

        /// <summary>
        /// A field of the data (null: the amount) with the bonus, through the key's amount function:
        /// if_monster_has_tag counts only for a target monster with the data's tag.
        /// </summary>
        public double GetComputedAmount(string field, EffectKeyQueryParams queryParams, object target)
        {
            double value = (field == null ? Amount : SafeRead.Double(Data, field)) * BonusMult;
            if (ParentEffectKeyHandler.Def.AmountFuncName == "if_monster_has_tag")
            {
                Monster monster = target as Monster;
                return monster != null && monster.MonsterDef.Tags.Contains(SafeRead.GetString(Data, "tag")) ? value : 0;
            }
            return value;
        }

        public T GetActiveEffectKeyHandler<T>(CrusadersGameController controller, bool flagA, bool flagB) where T : class
        {
            return ParentEffectKeyHandler as T;
        }
    }
}
