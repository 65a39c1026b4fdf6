// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.GamePad
{
    public enum GamepadAxisMode
    {
        Start, Press, Down, Sustain, Release
    }
}
