using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace CrusadersGame.Dialogs.BlessingsStore
{
    public class BlessingsDialogFavorBox : Drawable
    {
        public Action<bool> ShowWarningsToggled;
        public Action ResetButtonClicked;
        public void Init(ResetCurrencyDef def) { throw new NotImplementedException(); }
        public void SetConvertString(string text, Color highlightColor) { throw new NotImplementedException(); }
        public void UpdateCurrentCurrency() { throw new NotImplementedException(); }
        public void SetWarningsEnabled(bool enabled) { throw new NotImplementedException(); }
        public void Layout(int width, int height) { throw new NotImplementedException(); }
        public IEnumerable<IGamepadElement> GetAllGamepadElements() { throw new NotImplementedException(); }
    }
}
