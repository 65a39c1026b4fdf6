using System;

namespace CrusadersGame.User
{
    public class UserEventDispatcher
    {
        public event Action<UserData> GameStarted;
        public void FireCreditsSeen() { throw new NotImplementedException(); }
    }
}
