// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.GamePad
{
    /// <summary>Main direction of a stick vector; None for a zero vector or a push that is not firm.</summary>
    public enum AxisDirection
    {
        None, Up, Down, Left, Right
    }
}
