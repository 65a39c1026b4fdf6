// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Display
{
    /// <summary>Text with a drop shadow (the text is set with Drawable.SetText); the shadow is not drawn.</summary>
    public class DropShadowText : Drawable
    {
    }
}
