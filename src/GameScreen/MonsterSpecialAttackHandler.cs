using System;
using System.Collections.Generic;

namespace CrusadersGame.GameScreen
{
    public abstract class MonsterSpecialAttackHandler
    {
        public Action<MonsterSpecialAttackHandler> OnDone;
        public void Setup(Monster monster, Hero target) { throw new NotImplementedException(); }
        public bool ActivateRanged(Dictionary<string, object> data, Projectile projectile) { throw new NotImplementedException(); }
        public void Cancel() { throw new NotImplementedException(); }
    }
}
