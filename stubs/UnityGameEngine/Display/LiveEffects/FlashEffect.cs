// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Display.LiveEffects
{
    /// <summary>Short white hit flash; nothing is drawn.</summary>
    public class FlashEffect : LiveEffect
    {
    }
}
