using System;

namespace CrusadersGame.GameScreen
{
    public class TutorialController
    {
        public void PauseForDialog() { throw new NotImplementedException(); }
        public void ResumeAfterDialog() { throw new NotImplementedException(); }
    }
}
