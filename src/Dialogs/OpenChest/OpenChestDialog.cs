using System;
using CrusadersGame.Defs;
using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;

namespace CrusadersGame.Dialogs.OpenChest
{
    public class OpenChestDialog : Dialog
    {
        public OpenChestDialog(Drawable parentClip) : base(parentClip) { }
        public void OpenLoot(ChestTypeDef chest, object lootData, Action onDone) { throw new NotImplementedException(); }
    }
}
