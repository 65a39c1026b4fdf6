using System.Collections.Generic;
using System.Linq;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>An area of a campaign at one area level: its quest, its monsters and what it puts on the field.</summary>
    public class AreaDef
    {
        private readonly CampaignDef campaign;

        public AreaDef(Dictionary<string, object> data, CampaignDef campaign)
        {
            this.campaign = campaign;
            ID = SafeRead.Int(data, "id");
            Name = SafeRead.GetString(data, "name");
            QuestKills = SafeRead.Int(data, "quest_kills");
            Monsters = SafeRead.ListInt(data, "monsters", new List<int>());
            SpawnInterval = SafeRead.Double(data, "spawn_interval");
            MaxMonsters = SafeRead.Int(data, "max_monsters");
            Goobers = CrusadersGameDataSet.ReadObjects(data, "goobers").ToList();
            Distractions = CrusadersGameDataSet.ReadObjects(data, "distractions").ToList();
        }

        /// <summary>A spawn of a monster at this area's level, its data changed by the properties given.</summary>
        public MonsterDef CreateMonsterDef(int monsterId, Dictionary<string, object> properties)
        {
            var data = new Dictionary<string, object>(CrusadersGameDataSet.Instance.GetMonsterData(monsterId));
            if (properties != null)
            {
                foreach (var property in properties)
                {
                    data[property.Key] = property.Value;
                }
            }
            return new MonsterDef(data, Level, campaign);
        }

        internal int ID { get; private set; }
        internal string Name { get; private set; }
        /// <summary>The area level this definition stands for.</summary>
        internal int Level { get; private set; }
        /// <summary>Kills that complete the area's quest.</summary>
        internal int QuestKills { get; private set; }
        /// <summary>The monsters the area spawns, one at a time every SpawnInterval seconds, up to MaxMonsters alive.</summary>
        internal List<int> Monsters { get; private set; }
        internal double SpawnInterval { get; private set; }
        internal int MaxMonsters { get; private set; }
        /// <summary>Goobers and distractions on the field: graphic, gold reward, x, y.</summary>
        internal List<Dictionary<string, object>> Goobers { get; private set; }
        internal List<Dictionary<string, object>> Distractions { get; private set; }

        /// <summary>This area at an area level.</summary>
        internal AreaDef ForLevel(int level)
        {
            var def = (AreaDef)MemberwiseClone();
            def.Level = level;
            return def;
        }
    }
}
