using System;

namespace CrusadersGame.GameScreen
{
    public class GooberManager
    {
        public void ActivateAllActiveGoobers() { throw new NotImplementedException(); }
    }
}
