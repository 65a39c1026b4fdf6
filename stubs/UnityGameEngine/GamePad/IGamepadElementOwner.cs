// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using UnityEngine;

namespace UnityGameEngine.GamePad
{
    public interface IGamepadElementOwner
    {
        IGamepadElement[] GetAllGamepadElements();
        IGamepadElement GetDefaultGamepadElement();
        bool OnGamepadOwnerButton(GamepadButton button, GamepadButtonMode mode);
        bool OnGamepadOwnerAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector);
    }
}
