// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
// Host only: Focused, the field that takes what the host types (`type TEXT`, through SetText).
namespace UnityGameEngine.Display
{
    /// <summary>Text input: shows the text typed into it (GetText); the field focused last takes the typing.</summary>
    public class DrawableTextField : Drawable
    {
        /// <summary>For the host: the field that has focus, null when none.</summary>
        public static DrawableTextField Focused { get; private set; }

        /// <summary>Takes the typing, or gives it up.</summary>
        public void SetFocus(bool focus)
        {
            if (focus)
            {
                Focused = this;
            }
            else if (Focused == this)
            {
                Focused = null;
            }
        }
    }
}
