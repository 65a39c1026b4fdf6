using System;
using CrusadersGame.Defs;
using CrusadersGame.User;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs.BlessingsStore
{
    /// <summary>
    /// One blessing tile: its name, level, effect and a Buy button with the next level's cost,
    /// disabled while the favor's balance is short.
    /// </summary>
    public class BlessingsUpgradeItem : Drawable
    {
        internal const int ItemWidth = 190;
        internal const int ItemHeight = 150;

        private readonly ResetUpgradeDef def;
        private readonly Drawable background = new Drawable("ContainerBox1");
        private readonly Drawable nameText = new Drawable();
        private readonly Drawable levelText = new Drawable();
        private readonly Drawable effectText = new Drawable();

        /// <summary>A tile of the blessing; Buy calls onBuy(def).</summary>
        internal BlessingsUpgradeItem(ResetUpgradeDef def, Action<ResetUpgradeDef> onBuy)
        {
            this.def = def;
            background.NineRect = Drawable.DefaultNineRect;
            background.Width = ItemWidth;
            background.Height = ItemHeight;
            nameText.SetText(def.Name, "Tiamat16");
            nameText.X = 10;
            nameText.Y = 8;
            levelText.X = 10;
            levelText.Y = nameText.GetYMax() + 6;
            effectText.TextAreaWidth = ItemWidth - 20;
            effectText.SetText(def.Description, "Verdana12");
            effectText.X = 10;
            effectText.Y = levelText.Y + 22;
            BuyButton = new PadButton("Button_SimpleGreen", string.Empty);
            BuyButton.MatchTextSize = false;
            BuyButton.SetDimensions(ItemWidth - 20, 35);
            BuyButton.X = 10;
            BuyButton.Y = ItemHeight - 45;
            BuyButton.OnClick = () => onBuy(def);
            addChild(background);
            addChild(nameText);
            addChild(levelText);
            addChild(effectText);
            addChild(BuyButton);
            UpdateItem();
        }

        /// <summary>The tile's Buy button, a direct child (the dialog's pad scrolling looks for it).</summary>
        internal PadButton BuyButton { get; private set; }

        /// <summary>Shows the level and the next level's cost, and whether the balance covers it.</summary>
        internal void UpdateItem()
        {
            double cost = def.Cost.GetCurrentCost(def.Progress);
            levelText.SetText("Lvl " + def.Progress, "Tiamat14");
            BuyButton.SetButtonText("Buy: " + cost.FormatBigNumber(), "Tiamat14");
            BuyButton.Enabled = cost <= UserData.Instance.ResetCurrencyHandler.GetResetCurrencyByID(def.ResetCurrencyID).CurrentAmount;
        }
    }
}
