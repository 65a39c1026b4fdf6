using System.Collections.Generic;
using System.Globalization;
using UnityGameEngine.Utilities;

namespace CrusadersGame.User
{
    /// <summary>The chests the player owns, by chest type, as the game server counts them.</summary>
    public class UserChestHandler
    {
        /// <summary>From the server's counts by chest type id.</summary>
        internal UserChestHandler(Dictionary<string, object> counts)
        {
            NonPackChestCounts = new Dictionary<int, int>();
            foreach (string id in counts.Keys)
            {
                SetCount(int.Parse(id, CultureInfo.InvariantCulture), SafeRead.Int(counts, id));
            }
        }

        public Dictionary<int, int> NonPackChestCounts { get; private set; }

        /// <summary>A chest type's count; a type the player has none of leaves the list.</summary>
        internal void SetCount(int chestTypeID, int count)
        {
            if (count > 0)
            {
                NonPackChestCounts[chestTypeID] = count;
            }
            else
            {
                NonPackChestCounts.Remove(chestTypeID);
            }
        }
    }
}
