/*
 * Rarity tiers, whose values run from 0 for Trash to 5 for Legendary in declaration order.
 */
namespace CrusadersGame
{
    public enum Rarity
    {
        Trash, Common, Uncommon, Rare, Epic, Legendary
    }
}
