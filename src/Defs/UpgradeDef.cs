/*
 * Reads an upgrade's ID and required level from its data entry; the ID can be read only inside the
 * game's assembly.
 */
using System.Collections.Generic;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    public class UpgradeDef
    {
        public UpgradeDef(Dictionary<string, object> data)
        {
            ID = SafeRead.Int(data, "id");
            RequiredLevel = SafeRead.Int(data, "required_level");
        }

        internal int ID { get; private set; }
        public int RequiredLevel { get; private set; }
    }
}
