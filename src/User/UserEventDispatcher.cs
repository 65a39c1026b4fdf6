using System;

namespace CrusadersGame.User
{
    /// <summary>Events of the player's account.</summary>
    public class UserEventDispatcher
    {
        private bool creditsSeen;

        public event Action<UserData> GameStarted;

        /// <summary>The player has watched the credits through (raised once).</summary>
        public event Action CreditsSeen;

        /// <summary>The player's data is loaded and the game can start.</summary>
        internal void FireGameStarted(UserData userData)
        {
            if (GameStarted != null)
            {
                GameStarted(userData);
            }
        }

        /// <summary>The credits have run through once more; only the first time is reported.</summary>
        public void FireCreditsSeen()
        {
            if (creditsSeen)
            {
                return;
            }
            creditsSeen = true;
            if (CreditsSeen != null)
            {
                CreditsSeen();
            }
        }
    }
}
