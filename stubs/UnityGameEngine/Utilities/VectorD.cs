// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Utilities
{
    /// <summary>Point with double coordinates.</summary>
    public struct VectorD
    {
        public double x, y;

        public VectorD(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
