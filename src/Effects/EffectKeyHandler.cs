using CrusadersGame.Defs;

namespace CrusadersGame.Effects
{
    public class EffectKeyHandler
    {
        public EffectKeyDef Def { get; private set; }
    }
}
