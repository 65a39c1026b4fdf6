// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Display.LiveEffects
{
    /// <summary>Base of the live (shader) effects; the stand-in only keeps them on the node.</summary>
    public abstract class LiveEffect
    {
    }
}
