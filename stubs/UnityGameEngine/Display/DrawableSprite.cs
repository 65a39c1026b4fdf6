// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using UnityEngine;

namespace UnityGameEngine.Display
{
    /// <summary>Low-level sprite of a Drawable: keeps its box (which sizes the node) and its values.</summary>
    public class DrawableSprite
    {
        internal DrawableSprite()
        {
        }

        /// <summary>Engine use: a box is set; BoxX..BoxHeight give it in the node's coordinates.</summary>
        internal bool HasBox { get; private set; }
        internal float BoxX { get; private set; }
        internal float BoxY { get; private set; }
        internal float BoxWidth { get; private set; }
        internal float BoxHeight { get; private set; }

        /// <summary>Engine use: the box is a textured quad (a piece of a bar, say), not a solid box.</summary>
        internal bool IsQuad { get; private set; }

        internal Color BorderColor { get; private set; }
        internal Color FillColor { get; private set; }
        internal Rect PixelRect { get; private set; }
        internal int TextureId { get; private set; }
        internal Rect UVRect { get; private set; }

        /// <summary>Solid box from (0, 0): the node takes its size.</summary>
        public void SetAsBox(int width, int height, Color borderColor, Color fillColor)
        {
            BorderColor = borderColor;
            FillColor = fillColor;
            SetBox(0, 0, width, height);
        }

        /// <summary>One textured quad: the node takes the pixel rect.</summary>
        public void SetSimpleBox(Rect pixelRect, int textureId, Rect uvRect)
        {
            IsQuad = true;
            PixelRect = pixelRect;
            TextureId = textureId;
            UVRect = uvRect;
            SetBox(pixelRect.xMin, pixelRect.yMin, pixelRect.width, pixelRect.height);
        }

        /// <summary>Engine use: sets the box the node is sized by.</summary>
        internal void SetBox(float x, float y, float width, float height)
        {
            HasBox = true;
            BoxX = x;
            BoxY = y;
            BoxWidth = width;
            BoxHeight = height;
        }
    }
}
