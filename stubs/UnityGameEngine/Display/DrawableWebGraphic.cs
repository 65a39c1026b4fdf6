// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Display
{
    /// <summary>Picture from a URL: nothing is downloaded; the URL is kept and a blank placeholder shown.</summary>
    public class DrawableWebGraphic : Drawable
    {
        /// <summary>For the host: the last URL given to LoadFromURL.</summary>
        public string URL { get; private set; }

        public void LoadFromURL(string url)
        {
            URL = url;
            ShowGraphic(GraphicDef.CreatePlaceholder(0));
            RaiseGraphicLoaded();
        }
    }
}
