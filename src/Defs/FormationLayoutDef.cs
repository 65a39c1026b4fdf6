using System.Collections.Generic;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>A named layout the formation can be set to: the seat whose hero stands in each slot.</summary>
    internal class FormationLayoutDef
    {
        public FormationLayoutDef(Dictionary<string, object> data)
        {
            ID = SafeRead.Int(data, "id");
            Name = SafeRead.GetString(data, "name");
            SeatIDs = SafeRead.ListInt(data, "seat_ids", new List<int>());
        }

        public int ID { get; private set; }
        public string Name { get; private set; }
        /// <summary>The seat for the slot with id i at index i (0: no seat).</summary>
        public List<int> SeatIDs { get; private set; }
    }
}
