// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Display.LiveEffects
{
    /// <summary>Settable effect parameter; the value is kept.</summary>
    public class LiveEffectParameter<T>
    {
        public T Value { get; set; }
    }
}
