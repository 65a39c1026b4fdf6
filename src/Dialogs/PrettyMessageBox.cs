/*
 * A modal message box centred on the screen: a wrapped text, an optional "Don't show again"
 * toggle, and OK and Cancel buttons. The constructor stacks these from the top, with a running y
 * and Padding between them, and sizes the background to fit. OK, Cancel and the B button all go
 * through Close, which hides the box and then calls onResult with true only for OK. The toggle
 * flips its own flag, redraws its label and reports the new value at once.
 */
using System;
using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace CrusadersGame.Dialogs
{
    /// <summary>
    /// The game's message box: a text, an OK and a Cancel button, and, for a warning, a "Don't show
    /// again" toggle. Either button (or B, as Cancel) closes it and gives the answer.
    /// </summary>
    internal class PrettyMessageBox : Dialog
    {
        private const int BoxWidth = 600;
        private const int Padding = 20;

        private readonly Action<bool> onResult;
        private readonly Action<bool> onDontShowAgainToggled;
        private readonly PadButton okButton;
        private readonly PadButton dontShowAgainButton;
        /// <summary>
        /// Starts false, so the toggle first shows "[ ]".
        /// </summary>
        private bool dontShowAgain;

        /// <summary>A box on the parent clip; the toggle is there only when onDontShowAgainToggled is given.</summary>
        public PrettyMessageBox(Drawable parentClip, string text, string okText, string cancelText, Action<bool> onResult, Action<bool> onDontShowAgainToggled = null) : base(parentClip)
        {
            this.onResult = onResult;
            this.onDontShowAgainToggled = onDontShowAgainToggled;
            // Background clicks are switched off, so the box only closes through its buttons or B.
            ClickBackgroundToClose = false;

            var background = new Drawable("BGStandard");
            background.NineRect = Drawable.DefaultNineRect;
            addChild(background);

            var message = new Drawable();
            message.TextAreaWidth = BoxWidth - 2 * Padding;
            message.SetText(text, "Tiamat18", "center");
            message.X = Padding;
            message.Y = Padding;
            addChild(message);
            // y is the running top of the next row, 20 below the message's bottom.
            float y = message.GetYMax() + Padding;

            if (onDontShowAgainToggled != null)
            {
                dontShowAgainButton = new PadButton("Button_SimpleBlue", string.Empty);
                dontShowAgainButton.OnClick = ToggleDontShowAgain;
                SetDontShowAgainText();
                dontShowAgainButton.X = Padding;
                dontShowAgainButton.Y = y;
                addChild(dontShowAgainButton);
                y = dontShowAgainButton.GetYMax() + Padding;
            }

            // Both buttons share one row. With a width of 600 they are centred at 150 and 450, so
            // with a width of 160 they sit at X = 70 and X = 370.
            okButton = AddButton(okText, true, BoxWidth / 4, y);
            AddButton(cancelText, false, 3 * BoxWidth / 4, y);

            DialogWidth = BoxWidth;
            // Both buttons share one y, so the OK button's bottom marks where the box ends.
            DialogHeight = (int)(okButton.GetYMax() + Padding);
            background.Width = DialogWidth;
            background.Height = DialogHeight;
            X = (GameSettings.ScreenWidth - DialogWidth) / 2;
            Y = (GameSettings.ScreenHeight - DialogHeight) / 2;
        }

        public override IGamepadElement GetDefaultGamepadElement()
        {
            // The pad starts on OK.
            return okButton;
        }

        public override bool OnGamepadOwnerButton(GamepadButton button, GamepadButtonMode mode)
        {
            if (button == GamepadButton.B && mode == GamepadButtonMode.Down)
            {
                Close(false);
                return true;
            }
            return base.OnGamepadOwnerButton(button, mode);
        }

        private PadButton AddButton(string text, bool result, int centerX, float y)
        {
            var button = new PadButton("Button_SimpleYellow", text);
            button.SetDimensions(160, 50);
            button.X = centerX - button.Width / 2;
            button.Y = y;
            // Each button keeps its own result value in the lambda: true for OK, false for Cancel.
            button.OnClick = () => Close(result);
            addChild(button);
            return button;
        }

        private void Close(bool result)
        {
            Hide();
            onResult(result);
        }

        private void ToggleDontShowAgain()
        {
            dontShowAgain = !dontShowAgain;
            SetDontShowAgainText();
            // Called with the new value on each toggle, not when the box closes.
            onDontShowAgainToggled(dontShowAgain);
        }

        private void SetDontShowAgainText()
        {
            // Only called when the toggle exists, which is when onDontShowAgainToggled was given.
            dontShowAgainButton.SetButtonText((dontShowAgain ? "[x]" : "[ ]") + " Don't show again", "Tiamat16");
        }
    }
}
