namespace CrusadersGame.Defs
{
    /// <summary>An effect a monster gives the other monsters of its area (its data's "effects_on_other_monsters").</summary>
    public class AdditionalMonsterEffects
    {
        public AdditionalMonsterEffects(EffectDef effect)
        {
            Effect = effect;
        }

        public EffectDef Effect { get; private set; }
    }
}
