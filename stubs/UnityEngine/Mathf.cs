// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityEngine
{
    public static class Mathf
    {
        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }
    }
}
