using System;
using CrusadersGame.Defs;
using UnityGameEngine.Display;

namespace CrusadersGame.Dialogs.BlessingsStore.Convert
{
    public class BlessingConvertedPanel : Drawable
    {
        public void Init(ResetCurrencyDef eventCurrency, ResetCurrencyDef newCurrency, ResetCurrencyDef.ConvertData data) { throw new NotImplementedException(); }
        public void Layout(int width, int height) { throw new NotImplementedException(); }
    }
}
