using System;

namespace CrusadersGame.Effects
{
    public class EveryAttackHandler
    {
        public bool ShouldActivate() { throw new NotImplementedException(); }
    }
}
