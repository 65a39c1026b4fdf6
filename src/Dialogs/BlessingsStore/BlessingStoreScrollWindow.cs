using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace CrusadersGame.Dialogs.BlessingsStore
{
    /// <summary>
    /// The scrolling list of a favor's blessings: a row per tier, its name above its blessing tiles.
    /// A tier's row is built once and reused, so its Buy buttons stay the same pad elements.
    /// </summary>
    public class BlessingStoreScrollWindow : Drawable
    {
        private const int TitleHeight = 30;
        private const int ItemSpacing = 15;
        private const int RowHeight = TitleHeight + BlessingsUpgradeItem.ItemHeight;

        private readonly Dictionary<ResetTierDef, TierRow> rows = new Dictionary<ResetTierDef, TierRow>();
        private readonly List<TierRow> shownRows = new List<TierRow>();
        private Action<ResetUpgradeDef> onPurchase;

        public BlessingStoreScrollWindow()
        {
            ScrollWindow = new ScrollWindow<ResetTierDef>("Chat_ScrollButton", "ScrollBG", "Button_TinyDarkGray", false, 10);
            ScrollWindow.DisplayItemSource = GetRow;
            ScrollWindow.DisplayItemReturn = row => shownRows.Remove((TierRow)row);
            addChild(ScrollWindow);
        }

        public ScrollWindow<ResetTierDef> ScrollWindow { get; private set; }

        /// <summary>Lists the tiers from the top; Buy calls onPurchase(def).</summary>
        public void Init(List<ResetTierDef> tiers, Action<ResetUpgradeDef> onPurchase)
        {
            this.onPurchase = onPurchase;
            ScrollWindow.Clear();
            foreach (ResetTierDef tier in tiers)
            {
                ScrollWindow.AddItem(tier, (int)ScrollWindow.Width, RowHeight);
            }
            UpdateItems();
        }

        /// <summary>Shows the blessings' levels, costs and affordability again.</summary>
        public void UpdateItems()
        {
            foreach (BlessingsUpgradeItem item in shownRows.SelectMany(row => row.Items))
            {
                item.UpdateItem();
            }
        }

        /// <summary>The list in the box, each tier's tiles centred in the width.</summary>
        public void Layout(int width, int height)
        {
            ScrollWindow.Layout(width, height);
            foreach (TierRow row in rows.Values)
            {
                row.Layout(width);
            }
        }

        /// <summary>The Buy buttons of the rows shown, while the list is in the dialog.</summary>
        public IEnumerable<IGamepadElement> GetAllGamepadElements()
        {
            return HasParent ? shownRows.SelectMany(row => row.Items).Select(item => (IGamepadElement)item.BuyButton).ToList() : new List<IGamepadElement>();
        }

        /// <summary>The first Buy button, or null.</summary>
        public IGamepadElement GetDefaultGamepadElement()
        {
            return GetAllGamepadElements().FirstOrDefault();
        }

        private Drawable GetRow(ResetTierDef tier)
        {
            TierRow row;
            if (!rows.TryGetValue(tier, out row))
            {
                row = new TierRow(tier, def => onPurchase(def));
                row.Layout((int)ScrollWindow.Width);
                rows[tier] = row;
            }
            shownRows.Add(row);
            return row;
        }

        /// <summary>A tier: its name above its blessing tiles side by side.</summary>
        private class TierRow : Drawable
        {
            private readonly Drawable title = new Drawable();

            public TierRow(ResetTierDef tier, Action<ResetUpgradeDef> onBuy)
            {
                title.SetText(tier.Name, "Tiamat20");
                addChild(title);
                Items = tier.Upgrades.Select(upgrade => new BlessingsUpgradeItem(upgrade, onBuy)).ToList();
                Items.ForEach(addChild);
            }

            public List<BlessingsUpgradeItem> Items { get; private set; }

            /// <summary>The name and the tiles centred in the width.</summary>
            public void Layout(int width)
            {
                title.CenterHorizontally(0, width, title.TextWidth);
                LayoutUtils.RepeatObjectsHorizontally(Items, 0, ItemSpacing, BlessingsUpgradeItem.ItemWidth, TitleHeight, true, width);
            }
        }
    }
}
