using System;

namespace CrusadersGame.GameScreen
{
    public class TutorialEvents
    {
        public void FireMonsterHalfway() { throw new NotImplementedException(); }
        public void FireMonsterClicked() { throw new NotImplementedException(); }
    }
}
