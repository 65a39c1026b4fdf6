// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Display
{
    public static class DrawableProperties
    {

        public class Masked
        {

            public enum MaskType
            {
                Mask
            }
        }
    }
}
