// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Dialogs
{
    /// <summary>Dialog grows from a point to its resting place; the stand-in only holds the values.</summary>
    public class DialogTransitionerExpand : DialogTransitioner
    {
        private readonly Dialog dialog;
        private bool hasValues;
        private int startX;
        private int startY;
        private int endX;
        private int endY;

        public DialogTransitionerExpand(Dialog dialog)
        {
            this.dialog = dialog;
        }

        public void SetValues(int startX, int startY, int endX, int endY)
        {
            this.startX = startX;
            this.startY = startY;
            this.endX = endX;
            this.endY = endY;
            hasValues = true;
        }

        /// <summary>Without animation the dialog goes straight to (endX, endY).</summary>
        internal override void Place(Dialog dialog)
        {
            if (hasValues)
            {
                dialog.X = endX;
                dialog.Y = endY;
            }
        }
    }
}
