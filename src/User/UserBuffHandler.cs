using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;

namespace CrusadersGame.User
{
    public class UserBuffHandler
    {
        public List<BuffDef> BuffsForInventory { get; private set; }
        public void UserActivateBuff(CrusadersGameController controller, int buffId) { throw new NotImplementedException(); }
    }
}
