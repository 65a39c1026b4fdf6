using System.Collections.Generic;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>Damage announced on one monster ahead of the hits; a token with a time lapses on its own.</summary>
    public class QueuedDamageHelper
    {
        private readonly List<QueuedDamageToken> tokens = new List<QueuedDamageToken>();

        /// <summary>Sum of the amounts still announced.</summary>
        internal double Total
        {
            get
            {
                double total = 0;
                foreach (QueuedDamageToken token in tokens)
                {
                    total += token.Amount;
                }
                return total;
            }
        }

        /// <summary>Announces damage; time is the seconds after which it lapses (null = until removed).</summary>
        internal QueuedDamageToken Add(double amount, int numUniqueHits, double? time)
        {
            QueuedDamageToken token = new QueuedDamageToken(amount, numUniqueHits, time);
            tokens.Add(token);
            if (time.HasValue)
            {
                token.ExpiryTimer = new SimpleTimer((float)time.Value, () => Remove(token));
            }
            return token;
        }

        /// <summary>Drops an announcement; an unknown or lapsed token is ignored.</summary>
        internal void Remove(QueuedDamageToken token)
        {
            if (token == null || !tokens.Remove(token))
            {
                return;
            }
            if (token.ExpiryTimer != null)
            {
                token.ExpiryTimer.Stop();
            }
        }

        public void ClearQueuedDamage()
        {
            foreach (QueuedDamageToken token in tokens)
            {
                if (token.ExpiryTimer != null)
                {
                    token.ExpiryTimer.Stop();
                }
            }
            tokens.Clear();
        }
    }
}
