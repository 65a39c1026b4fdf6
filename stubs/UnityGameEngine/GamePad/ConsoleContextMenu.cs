// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;
using UnityGameEngine.Display;

namespace UnityGameEngine.GamePad
{
    /// <summary>Bottom bar of button prompts in console dialogs.</summary>
    public class ConsoleContextMenu : Drawable
    {
        private const float Spacing = 20;

        private readonly List<ConsoleButton> buttons = new List<ConsoleButton>();

        /// <summary>Engine use: replaces the prompts with one ConsoleButton per item.</summary>
        internal void SetItems(ConsoleButtonData[] items)
        {
            foreach (ConsoleButton button in buttons)
            {
                removeChild(button);
            }
            buttons.Clear();
            if (items == null)
            {
                return;
            }
            foreach (ConsoleButtonData data in items)
            {
                ConsoleButton button = new ConsoleButton();
                button.Init(data);
                buttons.Add(button);
                addChild(button);
            }
        }

        /// <summary>Lays the prompts out in a row, centred in the width and height.</summary>
        public void Layout(int width, int height)
        {
            Width = width;
            Height = height;

            float total = 0;
            foreach (ConsoleButton button in buttons)
            {
                total += ButtonWidth(button);
            }
            if (buttons.Count > 1)
            {
                total += Spacing * (buttons.Count - 1);
            }

            float x = (width - total) / 2;
            foreach (ConsoleButton button in buttons)
            {
                button.X = x;
                button.Y = (height - ButtonHeight(button)) / 2;
                x += ButtonWidth(button) + Spacing;
            }
        }

        private static float ButtonWidth(ConsoleButton button)
        {
            return Math.Max(button.Width, button.TextWidth);
        }

        private static float ButtonHeight(ConsoleButton button)
        {
            return Math.Max(button.Height, button.TextHeight);
        }
    }
}
