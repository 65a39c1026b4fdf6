using UnityGameEngine.Display;

namespace CrusadersGame.Dialogs.BlessingsStore
{
    public class BlessingsUpgradeItem : Drawable
    {
    }
}
