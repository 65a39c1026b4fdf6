using System.Collections.Generic;

namespace CrusadersGame.Defs
{
    public class FormationSlotDef
    {
        public FormationSlotDef(Dictionary<string, object> data) { }
        public int SlotID { get; set; }
        public int Column { get; private set; }
    }
}
