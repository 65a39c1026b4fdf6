// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Dialogs
{
    /// <summary>Open/close animation of a dialog. The stand-in plays none.</summary>
    public class DialogTransitioner
    {
        /// <summary>Engine use: puts the dialog at its resting place when it opens.</summary>
        internal virtual void Place(Dialog dialog)
        {
        }
    }
}
