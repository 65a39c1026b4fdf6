// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;

namespace UnityGameEngine.Display
{
    public class DrawableButton : Drawable
    {
        public DrawableButton(string graphicName, string text = "") { }
        public Action OnClick;
        public bool Enabled { get; set; }
        public bool MatchTextSize { get; set; }
        public int MinimumClickRegionSize { get; set; }
        public bool UseDropShadow { get; set; }
        public Color DropShadowTint { get; set; }
        public Drawable background;
        public void Init(string graphicName, string text, string font) { throw new NotImplementedException(); }
        public void SetWidth(int width) { throw new NotImplementedException(); }
        public void SetHeight(int height) { throw new NotImplementedException(); }
        public void SetDimensions(int width, int height) { throw new NotImplementedException(); }
        public void SetButtonText(string text, string font, string align = null) { throw new NotImplementedException(); }
    }
}
