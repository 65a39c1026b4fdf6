// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.GamePad
{
    /// <summary>Pad buttons. Start ends at GamepadManager.StartButtonDefaultBehaviour when nobody takes it.</summary>
    public enum GamepadButton
    {
        A, B, X, Y, Select, LeftBump, RightBump, LeftTrigger, RightTrigger, DPadUp, DPadDown, DPadLeft, DPadRight, Start
    }
}
