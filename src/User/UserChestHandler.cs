using System.Collections.Generic;

namespace CrusadersGame.User
{
    public class UserChestHandler
    {
        public Dictionary<int, int> NonPackChestCounts { get; private set; }
    }
}
