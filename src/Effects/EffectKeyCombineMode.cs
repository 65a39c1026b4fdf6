/*
 * Two combine modes for effect keys: Additive and Multiplicative.
 */
namespace CrusadersGame.Effects
{
    public enum EffectKeyCombineMode
    {
        Additive, Multiplicative
    }
}
