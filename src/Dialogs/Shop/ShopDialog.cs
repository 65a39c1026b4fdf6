/*
 * Builds the shop dialog: a red ruby count, a Purchase Gems button, one button for each familiar
 * in the game data, a message line and a Close button, stacked in rows 50 high. A familiar button
 * opens ConfirmPurchaseFamiliar at the button's screen position. Only a positive answer sends
 * purchase_familiar to the game server, whose reply updates the red rubies. Purchase Gems calls
 * store_purchase and shows the outcome. Hide calls the onClose passed to Show, if there was one.
 */
using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using CrusadersGame.User;
using Server;
using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs.Shop
{
    /// <summary>
    /// The shop: Purchase Gems goes to the store; each familiar of the data is bought with red rubies
    /// after ConfirmPurchaseFamiliar, at the game server. Close or B closes it.
    /// </summary>
    public class ShopDialog : Dialog
    {
        private const int BoxWidth = 420;
        private const int Margin = 20;
        private const int RowHeight = 50;

        private readonly Drawable rubiesText = new Drawable();
        private readonly Drawable messageText = new Drawable();
        /// <summary>
        /// Built once with the dialog on the same parent clip and reused for every familiar.
        /// </summary>
        private readonly ConfirmPurchaseFamiliar confirm;
        private Action onClose;

        public ShopDialog(Drawable parentClip) : base(parentClip)
        {
            confirm = new ConfirmPurchaseFamiliar(parentClip);
            var title = new Drawable();
            title.SetText("Shop", "Tiamat26");
            title.X = Margin;
            title.Y = Margin;
            rubiesText.X = messageText.X = Margin;
            rubiesText.Y = Margin + RowHeight;
            addChild(title);
            addChild(rubiesText);

            // Rows run from 20 downwards: the title at 20, the rubies at 70, Purchase Gems at 120,
            // then each familiar 50 below the one before.
            int y = Margin + 2 * RowHeight;
            AddButton("Purchase Gems", y, BuyGems);
            foreach (FamiliarDef familiar in CrusadersGameDataSet.Instance.FamiliarDefines)
            {
                y += RowHeight;
                // The label shows the familiar's GemCost; the reply to purchase_familiar sets the
                // red ruby count.
                DrawableButton button = AddButton(familiar.Name + " (" + familiar.GemCost + " gems)", y, null);
                // button and familiar are declared inside the loop, so each lambda keeps its own
                // button's position and its own familiar.
                button.OnClick = () => confirm.Show(familiar, button.ScreenX, button.ScreenY, bought =>
                {
                    if (bought)
                    {
                        PurchaseFamiliar(familiar);
                    }
                });
            }
            // With 2 familiars, y ends at 220. The message goes at 270, Close at 320, and the
            // height is 220 + 150 + 20 = 390.
            messageText.Y = y + RowHeight;
            addChild(messageText);
            AddButton("Close", y + 2 * RowHeight, () => Hide());
            DialogWidth = BoxWidth;
            DialogHeight = y + 3 * RowHeight + Margin;
            X = (GameSettings.ScreenWidth - DialogWidth) / 2;
            Y = (GameSettings.ScreenHeight - DialogHeight) / 2;
        }

        /// <summary>Opens with the player's red rubies; onClose is called when it closes.</summary>
        internal void Show(Action onClose)
        {
            this.onClose = onClose;
            // The message from a previous visit is cleared on each Show.
            messageText.SetText(string.Empty, "Tiamat16");
            UpdateRubies();
            ShowDialog();
        }

        public override void Hide(bool instant = false)
        {
            base.Hide(instant);
            // onClose is null when the shop is opened from the main menu.
            if (onClose != null)
            {
                onClose();
            }
        }

        private DrawableButton AddButton(string label, int y, Action onClick)
        {
            var button = new PadButton("Button_SimpleBlue", label);
            // onClick may be null here; the familiar buttons get their handler after this returns.
            button.OnClick = onClick;
            button.X = Margin;
            button.Y = y;
            addChild(button);
            return button;
        }

        private void UpdateRubies()
        {
            rubiesText.SetText("Red rubies: " + UserData.Instance.RedRubies, "Tiamat18");
        }

        /// <summary>Gems are bought at the store; it answers whether it was paid.</summary>
        private void BuyGems()
        {
            Dictionary<string, object> response = GameServer.Instance.Call("store_purchase", new Dictionary<string, object> { { "product", "gems" } });
            // On success the message shows "paid"; otherwise it shows the reply's failure_reason.
            messageText.SetText("Store: " + (SafeRead.Bool(response, "success") ? "paid" : SafeRead.GetString(response, "failure_reason")), "Tiamat16");
        }

        /// <summary>The game server takes the price from the red rubies and gives the familiar.</summary>
        private void PurchaseFamiliar(FamiliarDef familiar)
        {
            Dictionary<string, object> response = GameServer.Instance.Call("purchase_familiar", new Dictionary<string, object>
            {
                { "familiar_id", familiar.ID },
                { "gem_cost", familiar.GemCost },
            });
            if (SafeRead.Bool(response, "success"))
            {
                // On success the count is taken from the server's reply, not worked out here.
                UserData.Instance.RedRubies = SafeRead.Int(response, "red_rubies");
                messageText.SetText("Bought " + familiar.Name, "Tiamat16");
            }
            // The count is redrawn whether or not the purchase succeeded.
            UpdateRubies();
        }
    }
}
