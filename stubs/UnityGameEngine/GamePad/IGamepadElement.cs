// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using UnityEngine;

namespace UnityGameEngine.GamePad
{
    public interface IGamepadElement
    {
        bool OnGamepadSelectionChanged(bool wasSelected);
        bool OnGamepadButton(GamepadButton button, GamepadButtonMode mode);
        bool OnGamepadAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector);
    }
}
