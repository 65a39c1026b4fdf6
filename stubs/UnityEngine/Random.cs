// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityEngine
{
    /// <summary>Engine random numbers.</summary>
    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>Uniform float in [min, max].</summary>
        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
