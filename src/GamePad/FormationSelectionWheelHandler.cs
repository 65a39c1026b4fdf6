using System;
using System.Collections.Generic;
using CrusadersGame.GameScreen;
using UnityGameEngine.GamePad;

namespace CrusadersGame.GamePad
{
    public class FormationSelectionWheelHandler : WheelHandler
    {
        public FormationSelectionWheelHandler(CrusadersGameController controller) { }
        public override List<GamepadSelectorWheelDetails> GetWheelDetails() { throw new NotImplementedException(); }
    }
}
