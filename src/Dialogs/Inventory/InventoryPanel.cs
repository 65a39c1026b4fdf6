using System;
using System.Collections.Generic;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace CrusadersGame.Dialogs.Inventory
{
    public class InventoryPanel : Drawable
    {
        public InventoryPanel(InventoryDialog parentDialog, Action<InventoryItemData, int> onItemSelected) { }
        public int FixedWidth { get; private set; }
        public int FixedHeight { get; private set; }
        public int ActivePage { get; private set; }
        public int PageCount { get { throw new NotImplementedException(); } }
        public void Init(List<InventoryItemData> items) { throw new NotImplementedException(); }
        public void Layout() { throw new NotImplementedException(); }
        public void TurnPageLeft() { throw new NotImplementedException(); }
        public void TurnPageRight() { throw new NotImplementedException(); }
        public void RefreshPage(int boxId) { throw new NotImplementedException(); }
        public InventoryItem GetItemFromData(InventoryItemData data) { throw new NotImplementedException(); }
        public IGamepadElement[] GetAllGamepadElements() { throw new NotImplementedException(); }
        public IGamepadElement GetDefaultGamepadElement() { throw new NotImplementedException(); }
    }
}
