/*
 * A hero type enum whose only value is None.
 */
namespace CrusadersGame.Defs
{
    public enum HeroType
    {
        None
    }
}
