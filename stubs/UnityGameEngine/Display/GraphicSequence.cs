// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using UnityEngine;

namespace UnityGameEngine.Display
{
    public class GraphicSequence
    {
        public int Length { get; set; }
        public int[] TextureIDs { get; set; }
        public Rect[] Rects { get; set; }
        public Rect[] PixelRects { get; set; }
    }
}
