// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using UnityEngine;

namespace UnityGameEngine.GamePad
{
    public class ConsoleButtonData
    {
        public ConsoleButtonData(GamepadButton button, string text = null, string font = null, int size = 0, Color color = default) { }
        public bool Enabled { get; set; }
    }
}
