using System;

namespace CrusadersGame.User
{
    public class UserEventDispatcher
    {
        public event Action<UserData> GameStarted;

        /// <summary>The player's data is loaded and the game can start.</summary>
        internal void FireGameStarted(UserData userData)
        {
            if (GameStarted != null)
            {
                GameStarted(userData);
            }
        }

        public void FireCreditsSeen() { throw new NotImplementedException(); }
    }
}
