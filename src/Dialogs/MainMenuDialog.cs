/*
 * Builds the main menu as a column of buttons, each of which hides the menu and then opens another
 * game dialog through GameDialogs. The buttons are stacked by AddButton in the constructor, and
 * the dialog size follows the button count. Show stores the controller the buttons use and sets
 * the static IsOpen flag, which Hide clears.
 */
using System;
using CrusadersGame.GameScreen;
using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace CrusadersGame.Dialogs
{
    /// <summary>The main menu: a button for each of the game's dialogs; B or Start closes it.</summary>
    public class MainMenuDialog : Dialog
    {
        private const int ButtonWidth = 360;
        private const int ButtonHeight = 64;
        private const int Spacing = 16;

        /// <summary>
        /// Set by Show and read by the button lambdas only when a button is clicked, so every
        /// button uses the controller of the latest Show.
        /// </summary>
        private CrusadersGameController controller;
        /// <summary>
        /// Counts the buttons added so far; it gives the next button's row and, after the
        /// constructor's calls, the dialog height.
        /// </summary>
        private int buttonCount;

        public MainMenuDialog(Drawable parentClip) : base(parentClip)
        {
            AddButton("Blessings", () => GameDialogs.Instance.ShowBlessingsStoreDialog(controller));
            AddButton("Inventory", () => GameDialogs.Instance.ShowInventoryDialog(controller));
            // The shop is opened with a null onClose.
            AddButton("Shop", () => GameDialogs.Instance.ShowShopDialog(controller.ActiveCampaignData, controller, null));
            AddButton("News", () => GameDialogs.Instance.ShowNewsDialog(controller.UserData));
            AddButton("Newsletter", () => GameDialogs.Instance.ShowNewsletterDialog());
            AddButton("Credits", () => GameDialogs.Instance.ShowCreditsDialog());
            AddButton("Settings", () => GameDialogs.Instance.ShowSettingsDialog(controller));
            DialogWidth = ButtonWidth + 2 * Spacing;
            // All buttons are added before this line. With 7 buttons the height is 7 × (64 + 16) +
            // 16 = 576, and the width is 360 + 32 = 392.
            DialogHeight = buttonCount * (ButtonHeight + Spacing) + Spacing;
            X = (GameSettings.ScreenWidth - DialogWidth) / 2;
            Y = (GameSettings.ScreenHeight - DialogHeight) / 2;
        }

        /// <summary>
        /// Static, so it is shared by every MainMenuDialog instance.
        /// </summary>
        public static bool IsOpen { get; private set; }

        public void Show(CrusadersGameController controller)
        {
            this.controller = controller;
            IsOpen = true;
            ShowDialog();
        }

        public override void Hide(bool instant = false)
        {
            // IsOpen is cleared before the base Hide runs, for every way of closing that goes
            // through this Hide.
            IsOpen = false;
            base.Hide(instant);
        }

        public override bool OnGamepadOwnerButton(GamepadButton button, GamepadButtonMode mode)
        {
            // Start on a press closes the menu; all other input goes to the base dialog.
            if (button == GamepadButton.Start && mode == GamepadButtonMode.Down)
            {
                Hide();
                return true;
            }
            return base.OnGamepadOwnerButton(button, mode);
        }

        /// <summary>The menu closes, then the button's dialog opens.</summary>
        private void AddButton(string text, Action open)
        {
            var button = new PadButton("Button_SimpleBlue", text);
            button.OnClick = () =>
            {
                Hide();
                open();
            };
            button.SetDimensions(ButtonWidth, ButtonHeight);
            button.X = Spacing;
            // Each row is 64 high with 16 between rows, so button n sits at 16 + 80n.
            button.Y = Spacing + buttonCount * (ButtonHeight + Spacing);
            addChild(button);
            buttonCount++;
        }
    }
}
