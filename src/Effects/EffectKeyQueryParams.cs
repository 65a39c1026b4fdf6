using System;
using CrusadersGame.GameScreen;

namespace CrusadersGame.Effects
{
    public class EffectKeyQueryParams
    {
        public EffectKeyQueryParams(CrusadersGameController controller, bool flagA = false, bool flagB = false, bool flagC = false, bool flagD = false, bool flagE = false, Func<EffectKey, bool> filter = null) { }
    }
}
