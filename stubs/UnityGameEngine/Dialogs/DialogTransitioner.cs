// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Dialogs
{
    public class DialogTransitioner
    {
    }
}
