using System;

namespace CrusadersGame.Defs
{
    /// <summary>Cost curve of a blessing: the first level costs the base, each later one growth times more.</summary>
    public class ResetUpgradeCost
    {
        private readonly double baseCost;
        private readonly double growth;

        public ResetUpgradeCost(double baseCost, double growth)
        {
            this.baseCost = baseCost;
            this.growth = growth;
        }

        /// <summary>Price of the next level when `progress` levels are bought.</summary>
        public double GetCurrentCost(int progress)
        {
            return baseCost * Math.Pow(growth, progress);
        }
    }
}
