/*
 * Anything that exposes an EffectKeyCollection through EffectKeys.
 */
namespace CrusadersGame.Effects
{
    public interface IEffectOwner
    {
        EffectKeyCollection EffectKeys { get; }
    }
}
