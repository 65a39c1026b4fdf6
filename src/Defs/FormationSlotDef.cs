using System.Collections.Generic;
using UnityEngine;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    public class FormationSlotDef
    {
        /// <summary>Null data gives an empty seat (the bench's drag slot).</summary>
        public FormationSlotDef(Dictionary<string, object> data)
        {
            SlotID = SafeRead.Int(data, "slot_id");
            Column = SafeRead.Int(data, "column");
            Position = new Vector2((float)SafeRead.Double(data, "x"), (float)SafeRead.Double(data, "y"));
        }

        public int SlotID { get; set; }
        public int Column { get; private set; }
        /// <summary>Where the seat stands on the character layer.</summary>
        internal Vector2 Position { get; private set; }
    }
}
