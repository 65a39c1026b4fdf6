// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Display
{
    /// <summary>Outlined text (the text is set with Drawable.SetText); the outline is not drawn.</summary>
    public class OutlineText : Drawable
    {
    }
}
