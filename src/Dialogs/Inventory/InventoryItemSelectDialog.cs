/*
 * A small picker for how many of an inventory item to use. It runs from 1 up to the item's amount.
 * Show stores the item and the callback, resets the amount to 1 and centres the box on the given
 * point. The -/+ buttons and DPad left/right all step through ChangeAmount, which clamps the
 * amount and redraws it. Use and the A button go through Confirm, which hides the box and then
 * passes the amount to the callback.
 */
using System;
using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace CrusadersGame.Dialogs.Inventory
{
    /// <summary>
    /// Asks how many of an inventory item to use, from 1 to the item's amount: DPad left and right
    /// or the - and + buttons change it, A or Use confirms, B or Cancel closes.
    /// </summary>
    public class InventoryItemSelectDialog : Dialog
    {
        private const int BoxWidth = 300;
        private const int BoxHeight = 170;
        private const int ButtonSize = 40;

        private readonly Drawable title = new Drawable();
        private readonly Drawable amountText = new Drawable();
        private readonly DrawableButton lessButton = new DrawableButton("Button_SimpleBlue", "-");
        private readonly DrawableButton moreButton = new DrawableButton("Button_SimpleBlue", "+");
        private readonly DrawableButton useButton = new DrawableButton("Button_SimpleYellow", "Use");
        private readonly DrawableButton cancelButton = new DrawableButton("Button_SimpleBlue", "Cancel");
        /// <summary>
        /// The item and the callback are set by Show. ChangeAmount reads item, so Show must run
        /// before any button or pad input.
        /// </summary>
        private InventoryItemData item;
        private int amount;
        private Action<int> onConfirm;

        public InventoryItemSelectDialog(Drawable parentClip) : base(parentClip)
        {
            DialogWidth = BoxWidth;
            DialogHeight = BoxHeight;
            title.TextAreaWidth = amountText.TextAreaWidth = BoxWidth;
            title.Y = 15;
            amountText.Y = 60;
            lessButton.SetDimensions(ButtonSize, ButtonSize);
            moreButton.SetDimensions(ButtonSize, ButtonSize);
            lessButton.X = 20;
            moreButton.X = BoxWidth - 20 - ButtonSize;
            lessButton.Y = moreButton.Y = 50;
            useButton.X = 40;
            // The cancel button is not resized, so its own width places it 40 from the right edge.
            cancelButton.X = BoxWidth - 40 - cancelButton.Width;
            useButton.Y = cancelButton.Y = 115;

            // These lambdas read the current item, amount and onConfirm when clicked, so one set
            // of handlers serves every Show.
            lessButton.OnClick = () => ChangeAmount(-1);
            moreButton.OnClick = () => ChangeAmount(1);
            useButton.OnClick = Confirm;
            // Cancel only hides the box; onConfirm is not called.
            cancelButton.OnClick = () => Hide();

            addChild(title);
            addChild(amountText);
            addChild(lessButton);
            addChild(moreButton);
            addChild(useButton);
            addChild(cancelButton);
        }

        /// <summary>Opens centred on (x, y) at an amount of 1; Use calls onConfirm with the amount.</summary>
        internal void Show(InventoryItemData item, int x, int y, Action<int> onConfirm)
        {
            this.item = item;
            this.onConfirm = onConfirm;
            title.SetText(item.Name, "Tiamat20", "center");
            amount = 1;
            // A step of 0 only redraws the amount text, clamped to the new item.
            ChangeAmount(0);
            X = x - BoxWidth / 2;
            Y = y - BoxHeight / 2;
            ShowDialog();
        }

        public override bool OnGamepadOwnerButton(GamepadButton button, GamepadButtonMode mode)
        {
            // Only button presses are handled here. Releases and all other buttons go to the base
            // dialog.
            if (mode == GamepadButtonMode.Down)
            {
                switch (button)
                {
                    case GamepadButton.A:
                        Confirm();
                        return true;
                    case GamepadButton.DPadLeft:
                        ChangeAmount(-1);
                        return true;
                    case GamepadButton.DPadRight:
                        ChangeAmount(1);
                        return true;
                }
            }
            return base.OnGamepadOwnerButton(button, mode);
        }

        private void ChangeAmount(int step)
        {
            // Min caps the amount at item.Amount, and Max is applied last, so the result is never
            // below 1. For example, at 5 of 5, a step of +1 gives Min(5, 6) = 5, and at 1 a step
            // of −1 gives Max(1, 0) = 1.
            amount = Math.Max(1, Math.Min(item.Amount, amount + step));
            amountText.SetText(amount + " of " + item.Amount, "Tiamat18", "center");
        }

        /// <summary>Closes, then hands the amount on.</summary>
        private void Confirm()
        {
            Hide();
            // The box is already hidden when the callback runs, so the callback can show the
            // picker again with new values.
            onConfirm(amount);
        }
    }
}
