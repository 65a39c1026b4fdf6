using System;

namespace CrusadersGame.GameScreen
{
    public class QueuedDamageHelper
    {
        public void ClearQueuedDamage() { throw new NotImplementedException(); }
    }
}
