// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using UnityEngine;

namespace UnityGameEngine.GamePad
{
    /// <summary>What a button prompt shows: the pad button, its label, font, size and colour.</summary>
    public class ConsoleButtonData
    {
        public ConsoleButtonData(GamepadButton button, string text = null, string font = null, int size = 0, Color color = default)
        {
            Button = button;
            Text = text;
            Font = font;
            Size = size;
            Color = color;
            Enabled = true;
        }

        public bool Enabled { get; set; }

        internal GamepadButton Button { get; private set; }
        internal string Text { get; private set; }
        internal string Font { get; private set; }
        internal int Size { get; private set; }
        internal Color Color { get; private set; }
    }
}
