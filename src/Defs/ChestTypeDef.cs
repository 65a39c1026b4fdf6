using System.Collections.Generic;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>A chest type: its name, its inventory icon and the loot table it is opened from.</summary>
    public class ChestTypeDef
    {
        public ChestTypeDef(Dictionary<string, object> data)
        {
            ID = SafeRead.Int(data, "id");
            Name = SafeRead.GetString(data, "name");
            InventoryGraphicID = SafeRead.Int(data, "inventory_graphic_id");
            LootTable = data.ContainsKey("loot") ? data["loot"] as List<object> : null;
        }

        public int ID { get; private set; }
        public string Name { get; private set; }
        public int InventoryGraphicID { get; private set; }

        /// <summary>The loot the game server draws one entry of per chest opened ({"type": "hero", "id", "count"}).</summary>
        internal List<object> LootTable { get; private set; }
    }
}
