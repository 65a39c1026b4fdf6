using System;
using System.Collections.Generic;
using System.Linq;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>An area of a campaign: its quest and what it puts on the field.</summary>
    public class AreaDef
    {
        public AreaDef(Dictionary<string, object> data)
        {
            ID = SafeRead.Int(data, "id");
            Name = SafeRead.GetString(data, "name");
            QuestKills = SafeRead.Int(data, "quest_kills");
            Goobers = CrusadersGameDataSet.ReadObjects(data, "goobers").ToList();
            Distractions = CrusadersGameDataSet.ReadObjects(data, "distractions").ToList();
        }

        public MonsterDef CreateMonsterDef(int monsterId, Dictionary<string, object> properties) { throw new NotImplementedException(); }

        internal int ID { get; private set; }
        internal string Name { get; private set; }
        /// <summary>Kills that complete the area's quest.</summary>
        internal int QuestKills { get; private set; }
        /// <summary>Goobers and distractions on the field: graphic, gold reward, x, y.</summary>
        internal List<Dictionary<string, object>> Goobers { get; private set; }
        internal List<Dictionary<string, object>> Distractions { get; private set; }
    }
}
