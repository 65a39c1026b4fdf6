// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Core
{
    public class EnterFrameManager
    {
        public static EnterFrameManager Instance { get; set; }
        public void Add(object owner, Action<float> update) { throw new NotImplementedException(); }

        /// <summary>Engine use: stops the callbacks of an owner.</summary>
        internal void Remove(object owner) { throw new NotImplementedException(); }

        /// <summary>For the host: runs one frame of the given seconds.</summary>
        public void RunFrame(float seconds) { throw new NotImplementedException(); }
    }
}
