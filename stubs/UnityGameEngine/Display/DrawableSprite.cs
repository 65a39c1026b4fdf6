// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;

namespace UnityGameEngine.Display
{
    public class DrawableSprite
    {
        public void SetAsBox(int width, int height, Color borderColor, Color fillColor) { throw new NotImplementedException(); }
        public void SetSimpleBox(Rect pixelRect, int textureId, Rect uvRect) { throw new NotImplementedException(); }
    }
}
