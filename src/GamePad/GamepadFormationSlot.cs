using System;
using CrusadersGame.GameScreen;
using UnityEngine;
using UnityGameEngine.GamePad;
using UnityGameEngine.GameScreenController.UIElements.GamepadHighlights;

namespace CrusadersGame.GamePad
{
    public class GamepadFormationSlot : GamepadElement<FormationSlot>
    {
        /// <summary>The slot's highlight shows while it is selected (or holds the selected card's hero).</summary>
        public override bool OnGamepadSelectionChanged(bool wasSelected)
        {
            highlight.Alpha = wasSelected ? 1 : 0;
            return true;
        }

        public override bool OnGamepadButton(GamepadButton button, GamepadButtonMode mode) { throw new NotImplementedException(); }
        public override bool OnGamepadAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector) { throw new NotImplementedException(); }
    }
}
