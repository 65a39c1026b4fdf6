// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;

namespace UnityGameEngine.Core
{
    /// <summary>Per-frame callbacks keyed by owner (singleton); also keeps the engine time.</summary>
    public class EnterFrameManager
    {
        private static readonly EnterFrameManager instance = new EnterFrameManager();

        private readonly List<Entry> entries = new List<Entry>();
        private readonly Dictionary<object, Entry> byOwner = new Dictionary<object, Entry>(ReferenceEqualityComparer.Instance);

        private EnterFrameManager()
        {
        }

        public static EnterFrameManager Instance { get { return instance; } }

        /// <summary>Engine use: total seconds of all frames run so far.</summary>
        internal double TotalSeconds { get; private set; }

        /// <summary>Calls update(secondsElapsed) every frame; adding again with the same owner replaces the callback.</summary>
        public void Add(object owner, Action<float> update)
        {
            Remove(owner);
            Entry entry = new Entry(owner, update);
            entries.Add(entry);
            byOwner[owner] = entry;
        }

        /// <summary>Engine use: stops the callbacks of an owner.</summary>
        internal void Remove(object owner)
        {
            Entry entry;
            if (byOwner.TryGetValue(owner, out entry))
            {
                entry.Removed = true;
                byOwner.Remove(owner);
            }
        }

        /// <summary>For the host: runs one frame of the given seconds.</summary>
        public void RunFrame(float seconds)
        {
            TotalSeconds += seconds;
            entries.RemoveAll(e => e.Removed);
            Entry[] snapshot = entries.ToArray();
            foreach (Entry entry in snapshot)
            {
                // Callbacks removed or replaced earlier in this frame are skipped; new ones start next frame.
                if (!entry.Removed)
                {
                    entry.Update(seconds);
                }
            }
        }

        private sealed class Entry
        {
            public readonly object Owner;
            public readonly Action<float> Update;
            public bool Removed;

            public Entry(object owner, Action<float> update)
            {
                Owner = owner;
                Update = update;
            }
        }
    }
}
