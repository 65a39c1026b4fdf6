using System;
using System.Collections.Generic;
using CrusadersGame.GameScreen;
using CrusadersGame.User;
using UnityGameEngine.Display;

namespace CrusadersGame.Dialogs.Settings
{
    /// <summary>
    /// The settings: a toggle for each of the player's options, kept in the local settings file,
    /// and buttons that open the credits and the newsletter (the settings close for them).
    /// </summary>
    public class SettingsPanel : Drawable
    {
        private const int ButtonWidth = 480;
        private const int ButtonHeight = 56;
        private const int Spacing = 16;

        private readonly List<PadButton> buttons = new List<PadButton>();
        private readonly List<Func<string>> labels = new List<Func<string>>();

        public SettingsPanel(CrusadersGameController controller)
        {
            AddToggle("Blood", () => !UserOptions.DisableBlood, on => UserOptions.DisableBlood = !on);
            AddToggle("Flashing effects", () => !UserOptions.DisableFlashingEffects, on => UserOptions.DisableFlashingEffects = !on);
            AddToggle("Blessing upgrade warnings", () => !GameSettings.DontShowUpgradeWarning, on => GameSettings.DontShowUpgradeWarning = !on);
            AddButton("Credits", GameDialogs.Instance.ShowCreditsDialog);
            AddButton("Newsletter", GameDialogs.Instance.ShowNewsletterDialog);
        }

        public Action OnHide;
        public event Action OnDialogShown;
        public int ReqParentWidth { get; private set; }
        public int ReqParentHeight { get; private set; }

        /// <summary>Shows the options as they are now.</summary>
        public void Init(ActiveCampaignData campaign)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].SetButtonText(labels[i](), "Tiamat14");
            }
        }

        /// <summary>One button a row; -1, -1 gives the panel its own size (ReqParentWidth, ReqParentHeight).</summary>
        public void Layout(int width, int height)
        {
            ReqParentWidth = width >= 0 ? width : ButtonWidth + 2 * Spacing;
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].SetDimensions(ReqParentWidth - 2 * Spacing, ButtonHeight);
                buttons[i].X = Spacing;
                buttons[i].Y = Spacing + i * (ButtonHeight + Spacing);
            }
            // Room under the buttons for the dialog's prompt bar, which overhangs its bottom edge by half.
            ReqParentHeight = height >= 0 ? height : Spacing + buttons.Count * (ButtonHeight + Spacing) + 30;
        }

        /// <summary>A toggle reads "Label: On" or "Label: Off"; a click flips the option and saves the local settings.</summary>
        private void AddToggle(string label, Func<bool> isOn, Action<bool> set)
        {
            Func<string> text = () => label + ": " + (isOn() ? "On" : "Off");
            PadButton button = AddChildButton(text);
            button.OnClick = () =>
            {
                set(!isOn());
                GameSettings.Instance.SaveLocalSettings();
                button.SetButtonText(text(), "Tiamat14");
            };
        }

        /// <summary>A button that opens another dialog; the settings close for it.</summary>
        private void AddButton(string label, Action open)
        {
            AddChildButton(() => label).OnClick = () =>
            {
                open();
                if (OnDialogShown != null)
                {
                    OnDialogShown();
                }
            };
        }

        private PadButton AddChildButton(Func<string> label)
        {
            var button = new PadButton("Button_SimpleBlue", label());
            buttons.Add(button);
            labels.Add(label);
            addChild(button);
            return button;
        }
    }
}
