// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;

namespace UnityGameEngine.Core
{
    /// <summary>Global mouse state (singleton).</summary>
    public class MouseUpdater
    {
        private static readonly MouseUpdater instance = new MouseUpdater();

        private MouseUpdater()
        {
        }

        public static MouseUpdater Instance { get { return instance; } }

        /// <summary>Mouse button released anywhere.</summary>
        public event Action<Vector2> MouseUp;

        /// <summary>Engine use: raises MouseUp at a screen position.</summary>
        internal void RaiseMouseUp(Vector2 position)
        {
            Action<Vector2> handler = MouseUp;
            if (handler != null)
            {
                handler(position);
            }
        }
    }
}
