using System;
using CrusadersGame.GameScreen;

namespace CrusadersGame.Effects
{
    /// <summary>Options of a key query; the filter keeps only the keys it accepts (the flags' meaning is unknown and they change nothing).</summary>
    public class EffectKeyQueryParams
    {
        public EffectKeyQueryParams(CrusadersGameController controller, bool flagA = false, bool flagB = false, bool flagC = false, bool flagD = false, bool flagE = false, Func<EffectKey, bool> filter = null)
        {
            Filter = filter;
        }

        internal Func<EffectKey, bool> Filter { get; private set; }
    }
}
