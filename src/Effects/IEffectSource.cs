/*
 * An interface with no members, used to tag types.
 */
namespace CrusadersGame.Effects
{
    public interface IEffectSource
    {
    }
}
