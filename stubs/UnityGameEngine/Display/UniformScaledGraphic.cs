// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Display
{
    public class UniformScaledGraphic : Drawable
    {
        public UniformScaledGraphic() { }
        public UniformScaledGraphic(int maxWidth, int maxHeight) { }
        public UniformScaledGraphic(string graphicName) { }
        public UniformScaledGraphic(string graphicName, int maxWidth, int maxHeight, float scale) { }
        public Drawable Contents { get; set; }
        public float MaxWidth { get; set; }
        public float MaxHeight { get; set; }
        public void SetGraphicByID(int graphicID, int frame = 0) { throw new NotImplementedException(); }
        public void SetGraphicByName(string graphicName) { throw new NotImplementedException(); }
        public void SetSize(int maxWidth, int maxHeight, float scale = 1f) { throw new NotImplementedException(); }
        public void SetWidth(int maxWidth) { throw new NotImplementedException(); }
        public void SetHeight(int maxHeight, int mode) { throw new NotImplementedException(); }
    }
}
