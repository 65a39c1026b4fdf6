using System.Collections.Generic;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>The sequence of a figure's graphic that plays each of its animations.</summary>
    public class AnimationSequencesDef
    {
        public AnimationSequencesDef(Dictionary<string, object> data)
        {
            Idle = SafeRead.Int(data, "idle");
            Walk = SafeRead.Int(data, "walk");
            Attack = SafeRead.Int(data, "attack");
            HitFrame = SafeRead.Int(data, "hit_frame");
        }

        internal int Idle { get; private set; }
        internal int Walk { get; private set; }
        internal int Attack { get; private set; }
        /// <summary>The frame of the attack sequence that lands the hit.</summary>
        internal int HitFrame { get; private set; }
    }
}
