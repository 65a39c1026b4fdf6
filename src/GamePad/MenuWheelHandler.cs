using System;
using System.Collections.Generic;
using CrusadersGame.GameScreen;
using UnityGameEngine.GamePad;

namespace CrusadersGame.GamePad
{
    public class MenuWheelHandler : WheelHandler
    {
        public MenuWheelHandler(CrusadersGameController controller) { }
        public override List<GamepadSelectorWheelDetails> GetWheelDetails() { throw new NotImplementedException(); }
        public void TryOpenDialog(int dialogID) { throw new NotImplementedException(); }
    }
}
