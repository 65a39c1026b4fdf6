// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Utilities
{
    public class SoundPlayer
    {
        public static SoundPlayer Instance { get; set; }
        public void PlaySound(int soundId, float volume, bool allowOverlap) { throw new NotImplementedException(); }
    }
}
