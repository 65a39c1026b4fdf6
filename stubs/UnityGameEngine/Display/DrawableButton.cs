// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;

namespace UnityGameEngine.Display
{
    /// <summary>
    /// Button: a nine-slice background node and a label node. A click on the background calls
    /// OnClick while Enabled; the host clicks through OnClick.
    /// </summary>
    public class DrawableButton : Drawable
    {
        /// <summary>Label font until SetButtonText or Init gives one.</summary>
        private const string DefaultFont = "Tiamat14";

        /// <summary>Space around the label when the button matches its text, in px.</summary>
        private const float TextPadding = 10f;

        private readonly Drawable label = new Drawable();
        private int? setWidth;
        private int? setHeight;
        private bool matchTextSize = true;

        public DrawableButton(string graphicName, string text = "")
        {
            Enabled = true;
            background = new Drawable(graphicName);
            background.NineRect = DefaultNineRect;
            background.Events.MouseClick += (d) => Click();
            label.MouseEnabled = false;
            label.SetText(text ?? string.Empty, DefaultFont, "center");
            addChild(background);
            addChild(label);
            LayoutButton();
        }

        public Action OnClick;

        /// <summary>Disabled buttons ignore clicks.</summary>
        public bool Enabled { get; set; }

        /// <summary>The button grows to fit its text.</summary>
        public bool MatchTextSize
        {
            get { return matchTextSize; }
            set
            {
                matchTextSize = value;
                LayoutButton();
            }
        }

        public int MinimumClickRegionSize { get; set; }
        public bool UseDropShadow { get; set; }
        public Color DropShadowTint { get; set; }

        /// <summary>Background node; its mouse events are the button's.</summary>
        public Drawable background;

        /// <summary>Engine use: the label shown on the button.</summary>
        internal string Label { get { return label.GetText(); } }

        /// <summary>Engine use: the node showing the label.</summary>
        internal Drawable LabelNode { get { return label; } }

        internal override string ReadText()
        {
            return Label;
        }

        /// <summary>Engine use: a click; calls OnClick when enabled.</summary>
        internal void Click()
        {
            if (Enabled && OnClick != null)
            {
                OnClick();
            }
        }

        public void Init(string graphicName, string text, string font)
        {
            background.LoadFromGraphicName(graphicName);
            SetButtonText(text, font);
        }

        public void SetWidth(int width)
        {
            setWidth = width;
            LayoutButton();
        }

        public void SetHeight(int height)
        {
            setHeight = height;
            LayoutButton();
        }

        public void SetDimensions(int width, int height)
        {
            setWidth = width;
            setHeight = height;
            LayoutButton();
        }

        /// <summary>Sets the label; a null align centres it.</summary>
        public void SetButtonText(string text, string font, string align = null)
        {
            label.SetText(text ?? string.Empty, font ?? label.GetFont(), align ?? "center");
            LayoutButton();
        }

        /// <summary>Sizes the background (set size, else the graphic's) and places the label in it.</summary>
        private void LayoutButton()
        {
            float graphicWidth, graphicHeight;
            background.GetGraphicSize(out graphicWidth, out graphicHeight);
            float width = setWidth.HasValue ? setWidth.Value : graphicWidth;
            float height = setHeight.HasValue ? setHeight.Value : graphicHeight;
            bool hasText = label.GetText().Length > 0;
            if (matchTextSize && hasText)
            {
                width = Math.Max(width, label.TextWidth + 2 * TextPadding);
                height = Math.Max(height, label.TextHeight + TextPadding);
            }
            background.X = 0;
            background.Y = 0;
            background.Width = width;
            background.Height = height;

            switch (label.TextAlign)
            {
                case "left":
                    label.X = TextPadding;
                    break;
                case "right":
                    label.X = width - TextPadding - label.TextWidth;
                    break;
                default:
                    label.X = (width - label.TextWidth) / 2;
                    break;
            }
            label.Y = (height - label.TextHeight) / 2;
            SetExplicitSize(width, height);
        }
    }
}
