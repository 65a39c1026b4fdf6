// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.GamePad
{
    public struct GamepadSelectorWheelDetails
    {
        public int ID;
        public string Text;
        public System.Action<GamepadButton> OnConfirmed;
    }
}
