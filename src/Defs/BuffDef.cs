using System.Collections.Generic;
using CrusadersGame;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>A buff (potion) of the inventory: the effect one use puts on the campaign, and the player's count of it.</summary>
    public class BuffDef
    {
        public BuffDef(Dictionary<string, object> data)
        {
            ID = SafeRead.Int(data, "id");
            Name = SafeRead.GetString(data, "name");
            Description = SafeRead.GetString(data, "description");
            InventoryGraphic = SafeRead.Int(data, "inventory_graphic");
            WaitForInventoryDecrement = SafeRead.Bool(data, "wait_for_inventory_decrement");
            HasUseCounts = SafeRead.Bool(data, "has_use_counts");
            RarityValue = CrusadersGameDataSet.ReadEnum(data, "rarity", Rarity.Common);
            Effect = new EffectDef(SafeRead.DictStrObj(data, "effect"));
        }

        public int ID { get; private set; }
        public string Name { get; private set; }
        public int InventoryGraphic { get; private set; }

        /// <summary>How many the player owns (set by UserBuffHandler from the game server).</summary>
        public int InventoryAmount { get; internal set; }
        public bool WaitForInventoryDecrement { get; private set; }
        public bool HasUseCounts { get; private set; }
        public Rarity RarityValue { get; private set; }

        /// <summary>What the buff does, as its tooltip says it.</summary>
        internal string Description { get; private set; }
        /// <summary>The effect one use applies; its "time" is how long it lasts.</summary>
        internal EffectDef Effect { get; private set; }
    }
}
