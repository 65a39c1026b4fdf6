using System;
using System.Collections.Generic;
using System.Linq;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace CrusadersGame.Dialogs.Inventory
{
    /// <summary>
    /// The inventory's items in pages: a grid of item boxes showing one page of the list at a
    /// time. A box whose item runs out drops the item from the list.
    /// </summary>
    public class InventoryPanel : Drawable
    {
        private const int Columns = 2;
        private const int Rows = 1;

        private readonly InventoryDialog parentDialog;
        private readonly InventoryItem[] boxes = new InventoryItem[Columns * Rows];
        private List<InventoryItemData> items = new List<InventoryItemData>();

        public InventoryPanel(InventoryDialog parentDialog, Action<InventoryItemData, int> onItemSelected)
        {
            this.parentDialog = parentDialog;
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i] = new InventoryItem(parentDialog, i, RefreshPage, onItemSelected);
                addChild(boxes[i]);
            }
            FixedWidth = Columns * InventoryItem.ItemWidth + (Columns - 1) * InventoryItem.ItemSpacing;
            FixedHeight = Rows * InventoryItem.ItemHeight + (Rows - 1) * InventoryItem.ItemSpacing;
            ActivePage = 1;
        }

        public int FixedWidth { get; private set; }
        public int FixedHeight { get; private set; }

        /// <summary>The page shown, from 1.</summary>
        public int ActivePage { get; private set; }

        /// <summary>Pages of the list; an empty list has one, empty page.</summary>
        public int PageCount
        {
            get { return Math.Max(1, (items.Count + boxes.Length - 1) / boxes.Length); }
        }

        /// <summary>Shows the first page of the list (the list itself is kept, not a copy).</summary>
        public void Init(List<InventoryItemData> items)
        {
            this.items = items;
            ActivePage = 1;
            ShowPage();
        }

        public void Layout()
        {
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].X = (i % Columns) * (InventoryItem.ItemWidth + InventoryItem.ItemSpacing);
                boxes[i].Y = (i / Columns) * (InventoryItem.ItemHeight + InventoryItem.ItemSpacing);
            }
        }

        public void TurnPageLeft()
        {
            if (ActivePage > 1)
            {
                ActivePage--;
                ShowPage();
                GamepadManager.Instance.RefreshOwner();
            }
        }

        public void TurnPageRight()
        {
            if (ActivePage < PageCount)
            {
                ActivePage++;
                ShowPage();
                GamepadManager.Instance.RefreshOwner();
            }
        }

        /// <summary>Drops the item of box boxId, which has run out, and shows the page again.</summary>
        public void RefreshPage(int boxId)
        {
            items.RemoveAt((ActivePage - 1) * boxes.Length + boxId);
            ActivePage = Math.Min(ActivePage, PageCount);
            ShowPage();
            parentDialog.UpdatePageText();
            GamepadManager.Instance.RefreshOwner();
        }

        /// <summary>The box showing the item (its type and definition), or null when its page is not shown.</summary>
        public InventoryItem GetItemFromData(InventoryItemData data)
        {
            return boxes.FirstOrDefault(box => box.IsSet && box.CurrData.Type == data.Type
                && box.CurrData.chestDef == data.chestDef && box.CurrData.buffDef == data.buffDef);
        }

        /// <summary>The boxes of the page, empty ones included.</summary>
        public IGamepadElement[] GetAllGamepadElements()
        {
            return boxes.ToArray<IGamepadElement>();
        }

        public IGamepadElement GetDefaultGamepadElement()
        {
            return boxes[0];
        }

        private void ShowPage()
        {
            for (int i = 0; i < boxes.Length; i++)
            {
                int index = (ActivePage - 1) * boxes.Length + i;
                if (index < items.Count)
                {
                    boxes[i].Init(items[index]);
                }
                else
                {
                    boxes[i].Clear();
                }
            }
        }
    }
}
