using System;
using System.Collections.Generic;
using UnityGameEngine.Display;

namespace CrusadersGame.Dialogs
{
    public class FancyIconDisplay : Drawable
    {
        public Drawable Content { get; set; }
        public void Init(int graphicId, string title, string description, string subText) { throw new NotImplementedException(); }
        public void SetFonts(string titleFont, string descriptionFont, string subTextFont) { throw new NotImplementedException(); }
        public void SetDescription(string description) { throw new NotImplementedException(); }
        public void AddTextField() { throw new NotImplementedException(); }
        public void RemoveTextField() { throw new NotImplementedException(); }
        public string GetTextFromTextField() { throw new NotImplementedException(); }
        public void SetButtons(List<string> labels, List<Action> actions) { throw new NotImplementedException(); }
        public void DisableButtons() { throw new NotImplementedException(); }
        public void Layout(int width, int height, int padding) { throw new NotImplementedException(); }
    }
}
