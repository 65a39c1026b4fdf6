// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.GamePad
{
    /// <summary>One wedge of the selector wheel (ID = dialog ID for the menu wheel).</summary>
    public struct GamepadSelectorWheelDetails
    {
        public int ID;

        /// <summary>The wedge's label.</summary>
        public string Text;

        /// <summary>The wedge's handler, called by GamepadManager.WheelSelectionConfirmed.</summary>
        public Action<GamepadButton> OnConfirmed;
    }
}
