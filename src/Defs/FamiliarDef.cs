/*
 * Reads a familiar's ID, name, graphic ID and gem cost from one entry of the data's
 * "familiar_defines" list.
 */
using System.Collections.Generic;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>A familiar the shop sells for red rubies.</summary>
    public class FamiliarDef
    {
        public FamiliarDef(Dictionary<string, object> data)
        {
            ID = SafeRead.Int(data, "id");
            Name = SafeRead.GetString(data, "name");
            GraphicID = SafeRead.Int(data, "graphic_id");
            GemCost = SafeRead.Int(data, "gem_cost");
        }

        public int GraphicID { get; private set; }
        public int GemCost { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// The ID can be read only inside the game's own assembly.
        /// </summary>
        internal int ID { get; private set; }
    }
}
