// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using UnityEngine;

namespace UnityGameEngine.Display
{
    /// <summary>One sequence of a GraphicDef: per frame a texture id, a UV rect and a pixel rect.</summary>
    public class GraphicSequence
    {
        /// <summary>Engine use: frames on texture 0, UV (0,0,1,1), pixel rect (0,0,width,height).</summary>
        internal GraphicSequence(int length, int width, int height)
        {
            Length = length;
            TextureIDs = new int[length];
            Rects = new Rect[length];
            PixelRects = new Rect[length];
            for (int i = 0; i < length; i++)
            {
                Rects[i] = new Rect(0, 0, 1, 1);
                PixelRects[i] = new Rect(0, 0, width, height);
            }
        }

        public int Length { get; }
        public int[] TextureIDs { get; }
        public Rect[] Rects { get; }
        public Rect[] PixelRects { get; }
    }
}
