// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Dialogs
{
    public class DialogManager
    {
        public static DialogManager Instance { get; set; }
        public void ShowMessageBox(string text, string okText, string closeText) { throw new NotImplementedException(); }
    }
}
