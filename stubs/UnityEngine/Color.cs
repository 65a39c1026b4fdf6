// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityEngine
{
    public struct Color
    {
        public Color(float r, float g, float b) { }
        public Color(float r, float g, float b, float a) { }
        public static Color black { get; set; }
        public static Color blue { get; set; }
        public static Color clear { get; set; }
        public static Color gray { get; set; }
        public static Color green { get; set; }
        public static Color red { get; set; }
        public static Color white { get; set; }
        public static Color yellow { get; set; }
    }
}
