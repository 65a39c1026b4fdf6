using System;
using System.Collections.Generic;

namespace CrusadersGame.GameScreen
{
    public abstract class MonsterSpecialAbilityHandler
    {
        public void Setup(Monster monster) { throw new NotImplementedException(); }
        public void Activate(Dictionary<string, object> data) { throw new NotImplementedException(); }
        public void Deactivate() { throw new NotImplementedException(); }
    }
}
