using System;
using CrusadersGame.GameScreen;
using UnityEngine;
using UnityGameEngine.GamePad;
using UnityGameEngine.GameScreenController.UIElements.GamepadHighlights;

namespace CrusadersGame.GamePad
{
    public class GamepadFormationSlot : GamepadElement<FormationSlot>
    {
        public override bool OnGamepadSelectionChanged(bool wasSelected) { throw new NotImplementedException(); }
        public override bool OnGamepadButton(GamepadButton button, GamepadButtonMode mode) { throw new NotImplementedException(); }
        public override bool OnGamepadAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector) { throw new NotImplementedException(); }
    }
}
