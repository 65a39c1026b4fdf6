using System.Linq;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>The area's spawner: one of its monsters every spawn interval, beyond the right edge, while fewer than its most are alive.</summary>
    public class MonsterGenerator
    {
        /// <summary>The rows monsters walk on, as the formation's seats stand.</summary>
        private const int TopY = 300;
        private const int BottomY = 540;

        private readonly Area area;
        private double sinceSpawn;

        public MonsterGenerator(Area area)
        {
            this.area = area;
            sinceSpawn = area.Def.SpawnInterval;
        }

        /// <summary>The generator counts the monsters alive in its area, those spawned by others included, so it keeps nothing more.</summary>
        public void AddChainedMonster(Monster parent, Monster spawned)
        {
        }

        internal void Update(float timeElapsed)
        {
            sinceSpawn += timeElapsed;
            if (sinceSpawn < area.Def.SpawnInterval || area.Def.Monsters.Count == 0
                || area.ActiveMonsters.Count(monster => monster.IsAlive) >= area.Def.MaxMonsters)
            {
                return;
            }
            sinceSpawn = 0;
            int monsterID = area.Def.Monsters[Utils.GetRandom(0, area.Def.Monsters.Count - 1)];
            int x = (int)(area.GameController.PlayAreaRect.PlayAreaRight + Monster.MONSTER_SPAWN_X_OFFSCREEN);
            area.ActivateMonster(area.Def.CreateMonsterDef(monsterID, null), this, x, Utils.GetRandom(TopY, BottomY), true);
        }
    }
}
