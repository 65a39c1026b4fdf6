using System.Collections.Generic;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameChanges.GameRules
{
    /// <summary>How a boss that powers up grows: its attack's rate per boost and the seconds between boosts.</summary>
    public class MonsterBaseStats
    {
        public MonsterBaseStats(Dictionary<string, object> data)
        {
            PowerBoostGrowthRate = SafeRead.Double(data, "power_boost_growth_rate");
            PowerBoostTime = (float)SafeRead.Double(data, "power_boost_time");
        }

        public double PowerBoostGrowthRate { get; private set; }
        public float PowerBoostTime { get; private set; }
    }
}
