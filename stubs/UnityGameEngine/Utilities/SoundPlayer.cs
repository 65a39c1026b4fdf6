// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityGameEngine.Utilities
{
    /// <summary>Plays sounds by id: this stand-in only keeps the last request.</summary>
    public class SoundPlayer
    {
        private static readonly SoundPlayer instance = new SoundPlayer();

        private SoundPlayer()
        {
        }

        public static SoundPlayer Instance { get { return instance; } }

        /// <summary>Engine use: id of the last sound played (0 before any).</summary>
        internal int LastSoundId { get; private set; }

        /// <summary>Engine use: volume of the last sound played.</summary>
        internal float LastVolume { get; private set; }

        public void PlaySound(int soundId, float volume, bool allowOverlap)
        {
            LastSoundId = soundId;
            LastVolume = volume;
        }
    }
}
