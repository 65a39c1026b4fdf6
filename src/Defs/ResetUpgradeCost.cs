using System;

namespace CrusadersGame.Defs
{
    public class ResetUpgradeCost
    {
        public double GetCurrentCost(int progress) { throw new NotImplementedException(); }
    }
}
