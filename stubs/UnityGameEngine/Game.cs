// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine
{
    /// <summary>The running game (application) object, handed to every screen.</summary>
    public class Game
    {
        /// <summary>For the host: the last URL the game asked to open.</summary>
        public string OpenedURL { get; private set; }

        /// <summary>Keeps the URL; opens nothing.</summary>
        public void OpenURL(string url)
        {
            OpenedURL = url;
        }
    }
}
