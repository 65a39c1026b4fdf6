using System;
using System.Collections.Generic;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace CrusadersGame.Dialogs
{
    /// <summary>
    /// A panel from the top down: icon, title, description, subtext, extra content, an optional
    /// text field and a row of buttons. Init and SetButtons refill it for each screen.
    /// </summary>
    public class FancyIconDisplay : Drawable
    {
        private const int ButtonHeight = 40;
        private const int Spacing = 10;

        private readonly Drawable icon = new Drawable();
        private readonly Drawable title = new Drawable();
        private readonly Drawable description = new Drawable();
        private readonly Drawable subText = new Drawable();
        private readonly DrawableTextField textField = new DrawableTextField();
        private readonly List<DrawableButton> buttons = new List<DrawableButton>();
        private string titleFont = "Tiamat20";
        private string descriptionFont = "Verdana14";
        private string subTextFont = "Verdana12";

        public FancyIconDisplay()
        {
            addChild(icon);
            addChild(title);
            addChild(description);
            addChild(subText);
        }

        /// <summary>Extra content (a teaser icon) that the owner adds; laid out under the texts.</summary>
        public Drawable Content { get; set; }

        public void Init(int graphicId, string title, string description, string subText)
        {
            icon.LoadFromGraphicID(graphicId);
            this.title.SetText(title, titleFont, "center");
            this.description.SetText(description, descriptionFont, "center");
            this.subText.SetText(subText, subTextFont, "center");
        }

        public void SetFonts(string titleFont, string descriptionFont, string subTextFont)
        {
            this.titleFont = titleFont;
            this.descriptionFont = descriptionFont;
            this.subTextFont = subTextFont;
            title.SetText(title.GetText(), titleFont, "center");
            description.SetText(description.GetText(), descriptionFont, "center");
            subText.SetText(subText.GetText(), subTextFont, "center");
        }

        public void SetDescription(string description)
        {
            this.description.SetText(description, descriptionFont, "center");
        }

        /// <summary>Shows the text field, empty and focused; a field already shown is emptied, not added twice.</summary>
        public void AddTextField()
        {
            textField.SetText(string.Empty, descriptionFont);
            addChild(textField);
            textField.SetFocus(true);
        }

        public void RemoveTextField()
        {
            textField.SetFocus(false);
            removeChild(textField);
        }

        public string GetTextFromTextField()
        {
            return textField.GetText();
        }

        /// <summary>Replaces the buttons: one a label, clicking it (or A on it) runs its action; the first is selected.</summary>
        public void SetButtons(List<string> labels, List<Action> actions)
        {
            foreach (var button in buttons)
            {
                removeChild(button);
            }
            buttons.Clear();
            for (int i = 0; i < labels.Count; i++)
            {
                var button = new PadButton("Button_SimpleBlue", labels[i]);
                button.OnClick = actions[i];
                buttons.Add(button);
                addChild(button);
            }
            GamepadManager.Instance.RefreshOwner();
        }

        public void DisableButtons()
        {
            foreach (var button in buttons)
            {
                button.Enabled = false;
            }
        }

        /// <summary>Stacks the parts in a column of the width, inside the padding; a height of -1 leaves the height to the parts.</summary>
        public void Layout(int width, int height, int padding)
        {
            float textWidth = width - 2 * padding;
            float y = padding;
            icon.X = (width - icon.Width) / 2;
            icon.Y = y;
            y += icon.Height + Spacing;
            foreach (var text in new[] { title, description, subText })
            {
                text.TextAreaWidth = textWidth;
                text.X = padding;
                text.Y = y;
                y += text.TextHeight + Spacing;
            }
            if (Content != null && Content.Parent == this)
            {
                Content.X = (width - Content.Width) / 2;
                Content.Y = y;
                y += Content.Height + Spacing;
            }
            if (textField.Parent == this)
            {
                textField.TextAreaWidth = textWidth;
                textField.X = padding;
                textField.Y = y;
                y += ButtonHeight + Spacing;
            }
            float buttonWidth = buttons.Count > 0 ? (textWidth - Spacing * (buttons.Count - 1)) / buttons.Count : 0;
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].SetDimensions((int)buttonWidth, ButtonHeight);
                buttons[i].X = padding + i * (buttonWidth + Spacing);
                buttons[i].Y = y;
            }
            Width = width;
            Height = height >= 0 ? height : y + ButtonHeight + padding;
        }
    }
}
