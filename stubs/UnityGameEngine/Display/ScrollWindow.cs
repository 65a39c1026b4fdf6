// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Display
{
    public class ScrollWindow<T> : Drawable
    {
        public ScrollWindow(string scrollButtonGraphic, string scrollBGGraphic, string scrollBarGraphic, bool flag, int spacing) { }
        public Func<T, Drawable> DisplayItemSource;
        public Action<Drawable> DisplayItemReturn;
        public bool Enabled { get; set; }
        public bool Horz { get; set; }
        public void RemoveScrollBar() { throw new NotImplementedException(); }
        public void Clear() { throw new NotImplementedException(); }
        public void AddItem(T item, int width, int height) { throw new NotImplementedException(); }
        public void Layout(int width, int height) { throw new NotImplementedException(); }
        public Drawable Mask { get; set; }
        public ScrollPane ScrollPane { get; set; }
        public float GetScrollPercent() { throw new NotImplementedException(); }
        public void ScrollPixelAmount(int pixels) { throw new NotImplementedException(); }
        public void ScrollByGamepad(float amount) { throw new NotImplementedException(); }
    }
}
