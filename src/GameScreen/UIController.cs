using System;
using CrusadersGame.GameScreen.UIComponents.BottomBar;

namespace CrusadersGame.GameScreen
{
    public class UIController
    {
        public CrusadersGame.GameScreen.UIComponents.BottomBar.BottomBar BottomBar { get; private set; }
        public void ShowBossPowerupPopup(bool isBoss, float powerMultiplier) { throw new NotImplementedException(); }
        public void HideBossPowerupPopup() { throw new NotImplementedException(); }
    }
}
