using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs.BlessingsStore
{
    /// <summary>
    /// The blessings dialog's top box: the selected favor's icon and balance, the explanation or
    /// convert text, the spending warnings toggle and the Reset button.
    /// </summary>
    public class BlessingsDialogFavorBox : Drawable
    {
        private const int ButtonWidth = 170;
        private const int ButtonHeight = 32;

        private readonly Drawable background = new Drawable("FancyInnerContainerBox");
        private readonly UniformScaledGraphic icon = new UniformScaledGraphic(60, 60);
        private readonly Drawable balanceText = new Drawable();
        private readonly Drawable convertText = new Drawable();
        private readonly PadButton warningsButton = new PadButton("Button_SimpleBlue", string.Empty);
        private readonly PadButton resetButton = new PadButton("Button_SimpleYellow", "Reset");
        private ResetCurrencyDef currency;
        private bool warningsEnabled;

        public BlessingsDialogFavorBox()
        {
            background.NineRect = Drawable.DefaultNineRect;
            warningsButton.MatchTextSize = false;
            resetButton.MatchTextSize = false;
            // The dialog's handler takes "don't show": true when the warnings are turned off.
            warningsButton.OnClick = () => ShowWarningsToggled(warningsEnabled);
            resetButton.OnClick = () => ResetButtonClicked();
            addChild(background);
            addChild(icon);
            addChild(balanceText);
            addChild(convertText);
            addChild(warningsButton);
            addChild(resetButton);
        }

        public Action<bool> ShowWarningsToggled;
        public Action ResetButtonClicked;

        /// <summary>Shows the favor, with no convert text, and the warnings setting.</summary>
        public void Init(ResetCurrencyDef def)
        {
            currency = def;
            icon.SetGraphicByID(def.OutlinedGraphicID);
            convertText.SetText(string.Empty, "Verdana12");
            SetWarningsEnabled(!GameSettings.DontShowUpgradeWarning);
            UpdateCurrentCurrency();
        }

        /// <summary>The explanation or convert text; the parts in {} take the highlight colour.</summary>
        public void SetConvertString(string text, Color highlightColor)
        {
            convertText.SetTextWithHighlightFormating(text, highlightColor, "Verdana12", "left");
        }

        public void UpdateCurrentCurrency()
        {
            balanceText.SetText(currency.Name + ": " + currency.CurrentAmount.FormatBigNumber(), "Tiamat22");
        }

        public void SetWarningsEnabled(bool enabled)
        {
            warningsEnabled = enabled;
            warningsButton.SetButtonText("Warnings: " + (enabled ? "On" : "Off"), "Tiamat16");
        }

        /// <summary>Icon on the left, balance and text beside it, the two buttons stacked on the right.</summary>
        public void Layout(int width, int height)
        {
            background.Width = width;
            background.Height = height;
            icon.X = 12;
            icon.CenterVertically(0, height, icon.MaxHeight);

            warningsButton.SetDimensions(ButtonWidth, ButtonHeight);
            resetButton.SetDimensions(ButtonWidth, ButtonHeight);
            warningsButton.X = width - ButtonWidth - 10;
            resetButton.X = warningsButton.X;
            warningsButton.Y = (height - 2 * ButtonHeight - 5) / 2;
            resetButton.Y = warningsButton.Y + ButtonHeight + 5;

            balanceText.X = icon.X + icon.MaxWidth + 12;
            balanceText.Y = 8;
            convertText.X = balanceText.X;
            convertText.Y = balanceText.GetYMax() + 4;
            convertText.TextAreaWidth = warningsButton.X - convertText.X - 10;
        }

        public IEnumerable<IGamepadElement> GetAllGamepadElements()
        {
            return new IGamepadElement[] { warningsButton, resetButton };
        }
    }
}
