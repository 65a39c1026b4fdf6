// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace UnityGameEngine.Dialogs
{
    /// <summary>Accept/refuse button pair laid out across a width; the pad selects either and A clicks it.</summary>
    public class ResponseButtonsHolder : Drawable
    {
        private const int ButtonWidth = 100;
        private const int ButtonHeight = 35;

        private readonly string font;

        public ResponseButtonsHolder(string acceptText, string refuseText, string font)
        {
            this.font = font;
            AcceptButton = new ResponseButton("Button_SimpleYellow", acceptText ?? string.Empty);
            RefuseButton = new ResponseButton("Button_SimpleBlue", refuseText ?? string.Empty);
            AcceptButton.SetDimensions(ButtonWidth, ButtonHeight);
            RefuseButton.SetDimensions(ButtonWidth, ButtonHeight);
            UpdateTexts(acceptText, refuseText);
            addChild(AcceptButton);
            addChild(RefuseButton);
        }

        public DrawableButton AcceptButton { get; private set; }
        public DrawableButton RefuseButton { get; private set; }

        /// <summary>Accept centred on the left half of the width, refuse on the right half.</summary>
        public void Layout(int width)
        {
            Width = width;
            Height = ButtonHeight;
            AcceptButton.X = (width / 2f - AcceptButton.Width) / 2f;
            AcceptButton.Y = 0;
            RefuseButton.X = width / 2f + (width / 2f - RefuseButton.Width) / 2f;
            RefuseButton.Y = 0;
        }

        public void UpdateTexts(string acceptText, string refuseText)
        {
            AcceptButton.SetButtonText(acceptText ?? string.Empty, font);
            RefuseButton.SetButtonText(refuseText ?? string.Empty, font);
        }

        /// <summary>A pad element: selectable even when disabled; A (Down) clicks it.</summary>
        private class ResponseButton : DrawableButton, IGamepadElement
        {
            public ResponseButton(string graphicName, string text) : base(graphicName, text)
            {
            }

            public bool OnGamepadSelectionChanged(bool wasSelected)
            {
                return true;
            }

            public bool OnGamepadButton(GamepadButton button, GamepadButtonMode mode)
            {
                if (button == GamepadButton.A && mode == GamepadButtonMode.Down && Enabled)
                {
                    Click();
                    return true;
                }
                return false;
            }

            public bool OnGamepadAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
            {
                return false;
            }
        }
    }
}
