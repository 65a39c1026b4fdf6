// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;

namespace UnityGameEngine.Core
{
    public class MouseUpdater
    {
        public static MouseUpdater Instance { get; set; }
        public event Action<Vector2> MouseUp;
    }
}
