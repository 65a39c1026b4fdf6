/*
 * A DrawableButton that the gamepad can select. It is tinted yellow while selected and white
 * otherwise. A pressed A runs OnClick when the button is Enabled and OnClick is set. It handles no
 * axis input.
 */
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace CrusadersGame.Dialogs
{
    /// <summary>A button the pad can select (tinted yellow while selected); A clicks it when enabled.</summary>
    internal class PadButton : DrawableButton, IGamepadElement
    {
        public PadButton(string graphicName, string text) : base(graphicName, text)
        {
        }

        public bool OnGamepadSelectionChanged(bool wasSelected)
        {
            // The flag is used as the new state: true gives yellow and false gives white.
            Tint = wasSelected ? Color.yellow : Color.white;
            return true;
        }

        public bool OnGamepadButton(GamepadButton button, GamepadButtonMode mode)
        {
            if (button == GamepadButton.A && mode == GamepadButtonMode.Down && Enabled && OnClick != null)
            {
                OnClick();
                return true;
            }
            // Returning false leaves other buttons, releases, disabled buttons and buttons without
            // OnClick unhandled here.
            return false;
        }

        public bool OnGamepadAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
        {
            return false;
        }
    }
}
