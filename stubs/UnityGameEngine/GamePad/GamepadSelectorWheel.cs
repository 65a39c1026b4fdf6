// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;

namespace UnityGameEngine.GamePad
{
    public class GamepadSelectorWheel
    {
        public Color WedgeColor { get; set; }
        public GamepadSelectorWheelDetails? GetSelectedWedgeDetails() { throw new NotImplementedException(); }
    }
}
