// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Dialogs
{
    public class DialogTransitionerExpand : DialogTransitioner
    {
        public DialogTransitionerExpand(Dialog dialog) { }
        public void SetValues(int startX, int startY, int endX, int endY) { throw new NotImplementedException(); }
    }
}
