// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityGameEngine.Display;

namespace UnityGameEngine.Dialogs
{
    public class ResponseButtonsHolder : Drawable
    {
        public ResponseButtonsHolder(string acceptText, string refuseText, string font) { }
        public DrawableButton AcceptButton { get; set; }
        public DrawableButton RefuseButton { get; set; }
        public void Layout(int width) { throw new NotImplementedException(); }
        public void UpdateTexts(string acceptText, string refuseText) { throw new NotImplementedException(); }
    }
}
