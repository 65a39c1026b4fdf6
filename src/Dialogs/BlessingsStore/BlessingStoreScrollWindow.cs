using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace CrusadersGame.Dialogs.BlessingsStore
{
    public class BlessingStoreScrollWindow : Drawable
    {
        public ScrollWindow<ResetTierDef> ScrollWindow { get; private set; }
        public void Init(List<ResetTierDef> tiers, Action<ResetUpgradeDef> onPurchase) { throw new NotImplementedException(); }
        public void UpdateItems() { throw new NotImplementedException(); }
        public void Layout(int width, int height) { throw new NotImplementedException(); }
        public IEnumerable<IGamepadElement> GetAllGamepadElements() { throw new NotImplementedException(); }
        public IGamepadElement GetDefaultGamepadElement() { throw new NotImplementedException(); }
    }
}
