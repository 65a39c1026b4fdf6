using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>Handle of one announced damage on a monster (made by QueuedDamageHelper.Add).</summary>
    public class QueuedDamageToken
    {
        internal QueuedDamageToken(double amount, int numUniqueHits, double? time)
        {
            Amount = amount;
            NumUniqueHits = numUniqueHits;
            Time = time;
        }

        internal double Amount { get; private set; }
        internal int NumUniqueHits { get; private set; }

        /// <summary>Seconds after which the announcement lapses; null = until removed.</summary>
        internal double? Time { get; private set; }

        /// <summary>Removes the token when its time is up (started only for a token with a time).</summary>
        internal SimpleTimer ExpiryTimer { get; set; }
    }
}
